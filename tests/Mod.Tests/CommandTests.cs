/*
 * Runs the plugin's console commands through the table the plugin registers in the app domain,
 * passing the words the console would pass. It then checks the replies and the session, lobby and
 * ban state each command leaves. Each test begins with Harness.Start, which hosts a session capped
 * at 8 unless told not to host. The last test drives the window instead, to check which keys and
 * clicks still reach the game.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;
using static Mod.Tests.Harness;

namespace Mod.Tests
{
    public class CommandTests
    {
        [Fact]
        public void ConsoleCommandsActOnTheSessionAsThePluginRegistersThem()
        {
            // Commands refuse to act until a world is joined, and then refuse a visitor who is not
            // the host.
            Start(host: false);
            Assert.Equal("! Join a world first.", Run("lock"));
            GameSession.Visit(Id("Ann"), "Ann", "You");
            Assert.Equal("! Only the session's host can do that.", Run("lock"));

            GameSession.Host("You", "Club", 8);
            Join("Tom");
            Join("Big Tom");
            // After "ban ", completion offers the players present in join order. After a name, it
            // offers the ban lengths.
            Assert.Equal(new[] { "Tom", "Big Tom" }, Complete("ban "));
            Assert.Equal(new[] { "1h", "1d", "1w", "forever" }, Complete("ban Tom "));
            // Names match without regard to case, and the exact match Tom wins even though Big Tom
            // also contains the name.
            Assert.Equal("Kicked Tom. They can join again.", Run("kick tom"));
            Assert.Equal("Banned Big Tom for 1 week.", Run("ban Big Tom 1w"));
            Assert.Equal("Banned:\n  Big Tom  (" + Id("Big Tom") + ")", Run("bans"));
            Assert.Equal(new[] { "Big Tom" }, Complete("unban "));
            // "bi" picks Big Tom as the only banned name it matches.
            Assert.Equal("Unbanned Big Tom.", Run("unban bi"));
            Assert.Equal("~ Nobody is banned.", Run("bans"));

            Assert.Equal("Locked: nobody new can join until unlock.", Run("lock"));
            Assert.False(SteamLobby.Joinable);
            Assert.Equal("Unlocked: new players can join again.", Run("unlock"));
            Assert.Equal("Renamed. Everyone sees the new name.", Run("rename Late <b>Night</b>"));
            Assert.Equal("Late <b>Night</b>", Lobby("Name"));
            // A name of 8001 characters is refused.
            Assert.Equal("That name is too long for Steam.", Run("rename " + new string('x', 8001)));
            // The cap must be from 1 to 32: 0 gets the usage line, 500 gets the MaxPlayers limit,
            // and 20 is set with a note about sessions over 16.
            Assert.Equal("! Usage: cap <players>, from 1 to 32 (it's 8 now).", Run("cap 0"));
            Assert.Equal("! At most 32 (MaxPlayers in the settings file).", Run("cap 500"));
            Assert.Equal("Up to 20 players now. (Sessions over 16 haven't been tried.)", Run("cap 20"));
            Assert.Equal(20, SteamLobby.Limit);
        }

        [Fact]
        public void FindTriesExactThenPrefixThenPartAndStopsAtAnAmbiguousTier()
        {
            Start();
            Join("Tom");
            Join("Tommy");
            Join("<color=red>Tomas</color>");
            Assert.Equal("! Which player?", Run("kick"));
            // No name equals "to", but all three start with it once the colour tag is stripped.
            // The prefix tier is therefore ambiguous, and nothing is kicked.
            Assert.Equal("! 3 players match to. Type more of the name.", Run("kick to"));
            // TOM is an exact match, so it wins even though the other two names start with it.
            Assert.Equal("Kicked Tom. They can join again.", Run("kick TOM"));
            // "mm" starts no name, so the part tier finds only Tommy.
            Assert.Equal("Kicked Tommy. They can join again.", Run("kick mm"));
            // A Steam ID finds the player too, and the reply shows the name without its tag.
            Assert.Equal("Kicked Tomas. They can join again.", Run("kick " + Id("<color=red>Tomas</color>")));
            Assert.Equal("! Nobody called zed is in your session.", Run("kick zed"));
        }

        [Fact]
        public void BanReadsALastWordAsTheLengthOnlyAfterAName()
        {
            Start();
            Join("Tom");
            Join("Day");
            // PERM as the last word after a name means a ban for good, which saves an Until of
            // null.
            Assert.Equal("Banned Tom for good.", Run("ban Tom PERM"));
            Assert.Null(Saved().Ban(Id("Tom").ToString()).Until);
            // A lone word is a name, and the ban reaches one who has just left.
            Assert.Equal("Banned Day for 1 day.", Run("ban day"));
            // "1w" alone is taken as a name, not a length.
            Assert.Equal("! Nobody called 1w is here (or here lately).", Run("ban 1w"));

            // The game's ban list is filled up to BanData.Capacity, so the next ban is refused.
            for (var i = GameSession.Bans.BanServerPlayers.Count; i < BanData.Capacity; i++) GameSession.Bans.Add("x" + i, "x");
            Join("Rex");
            Assert.Equal("! The game's ban list is full (100 players). Unban someone first.", Run("ban Rex"));
        }

        [Fact]
        public void UnbanTriesTheExactNameOrIdThenTheOnlyPrefix()
        {
            Start();
            Assert.Equal("~ Nobody is banned.", Run("unban Tom"));
            GameSession.Bans.Add("11", "Tom");
            GameSession.Bans.Add("12", "Tommy");
            GameSession.Bans.Add("13", "Tomas");
            // All three banned names start with "to", so nothing is lifted.
            Assert.Equal("! 3 banned players match to. Type more, or their Steam ID (bans lists them).", Run("unban to"));
            Assert.Equal("Unbanned Tom.", Run("unban tom"));
            // A Steam ID unbans as well.
            Assert.Equal("Unbanned Tommy.", Run("unban 12"));
            Assert.Equal("! Nobody called zed is banned. bans lists them.", Run("unban zed"));
            // With no name given and one ban left, unban lifts that ban.
            Assert.Equal("Unbanned Tomas.", Run("unban"));
        }

        [Fact]
        public void TheGameGetsNoKeysWhileANameIsTypedAndNoClicksOverTheWindow()
        {
            Start();
            // While the Name field is being typed into, keys stay in the window and none reach
            // PlayerInput.
            Open("Session");
            Type("Name", "we");
            Key(KeyCode.E);
            Assert.DoesNotContain(PlayerInput.Actions, a => a.StartsWith("key"));
            // Escape leaves the field, after which E reaches the game.
            Key(KeyCode.Escape);
            Key(KeyCode.E);
            Assert.Equal(new[] { "key E" }, PlayerInput.Actions.Where(a => a.StartsWith("key")));

            PlayerInput.Actions.Clear();
            // A click on the window's Players tab is kept from the game.
            Click("Players");
            Assert.Empty(PlayerInput.Actions);
            // A click at another point on the screen reaches the game.
            StandInPlayer.ClickAt(new Vector2(100f, 900f));
            Frames();
            Assert.Equal(new[] { "click" }, PlayerInput.Actions);
        }
    }
}
