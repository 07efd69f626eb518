/*
 * Stand-in for the PurrNet networking library: a player's network ID and the network manager's
 * list of connected players, with the server's disconnect of a player. Written from what the mod
 * and the stand-in game call.
 */
using System;
using System.Collections.Generic;

namespace PurrNet
{
    public readonly struct PlayerID : IEquatable<PlayerID>
    {
        public readonly ulong id;

        public PlayerID(ulong id) { this.id = id; }

        public bool Equals(PlayerID other) => id == other.id;
        public override bool Equals(object obj) => obj is PlayerID other && Equals(other);
        public override int GetHashCode() => id.GetHashCode();
        public override string ToString() => "PlayerID:" + id;
        public static bool operator ==(PlayerID a, PlayerID b) => a.id == b.id;
        public static bool operator !=(PlayerID a, PlayerID b) => a.id != b.id;
    }

    public sealed class NetworkManager
    {
        public static NetworkManager main { get; set; } = new NetworkManager();

        private ulong _next = 1;
        public readonly List<PlayerID> players = new List<PlayerID>();

        /// <summary>Raised after a player's connection is gone, whoever closed it.</summary>
        public event Action<PlayerID> onPlayerLeft;

        /// <summary>Stand-in only: a new connection, as the transport would report it.</summary>
        public PlayerID Connect()
        {
            var player = new PlayerID(_next++);
            players.Add(player);
            return player;
        }

        public void KickPlayer(PlayerID player)
        {
            if (players.Remove(player)) onPlayerLeft?.Invoke(player);
        }
    }
}
