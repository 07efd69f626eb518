/*
 * Drives the in-game window as a player does, with keys, clicks on shown text and typing. It
 * checks the printed screen together with the Steam lobby, the game's ban list and the saved file.
 * Each test starts through Harness.Start, and some start again with keepFolder to show what
 * survives a restart. Time moves only through Wait, so delays such as the kick confirmation, a
 * stayer's disconnect and the note save are checked to within a fraction of a second.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using BepInEx;
using SessionManager;
using Steamworks;
using UnityEngine;
using Xunit;
using static Mod.Tests.Harness;

namespace Mod.Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartsAsTheLoaderStartsIt()
        {
            Start(host: false);
            // The first start writes the config file with its defaults.
            var config = File.ReadAllText(Path.Combine(Paths.ConfigPath, Plugin.Guid + ".cfg"));
            Assert.Contains("WindowKey = F7", config);
            Assert.Contains("MaxPlayers = 32", config);
            var commands = (Hashtable)AppDomain.CurrentDomain.GetData("OnTogetherMods.BubbleShell.Commands");
            // Exactly these eight commands are registered, compared in sorted order.
            Assert.Equal("ban bans cap kick lock rename unban unlock", string.Join(" ", commands.Keys.Cast<string>().OrderBy(k => k)));
            Assert.Contains("[Session Manager (F7)", Shown);
        }

        [Fact]
        public void OpensByKeyOrIconOnlyInAWorldAndOnlyForTheHost()
        {
            Start(host: false);
            // Outside any world, F7 shows nothing.
            Key(KeyCode.F7);
            Assert.DoesNotContain("SESSION MANAGER", Shown);

            GameSession.Visit(Id("Ann"), "Ann", "You");
            Key(KeyCode.F7);
            // A visitor gets only the host-only notice, and F7 again closes it.
            Assert.Contains("Only the session's host can use Session Manager.", Shown);
            Assert.DoesNotContain("[Players", Shown);
            Key(KeyCode.F7);
            Assert.DoesNotContain("SESSION MANAGER", Shown);

            GameSession.Host("You", "Club", 8);
            Frames();
            // Clicking the icon text opens the window as F7 does.
            Click("Session Manager");
            Assert.Contains("[Session] (on)  |  [Players]  |  [Requests]  |  [Bans]", Shown);
            Assert.Contains("Changes reach everyone straight away", Shown);

            // The key does nothing while the chat is typed into.
            ChatBox.IsTyping = true;
            Key(KeyCode.F7);
            // The window stays open because the key was ignored.
            Assert.Contains("SESSION MANAGER", Shown);
        }

        [Fact]
        public void RenameReachesTheLobbyAndABlankNameIsRefused()
        {
            Start();
            Open("Session");
            Type("Name", "New <b>Name</b>");
            // The preview strips the rich-text tags, while the lobby gets the name exactly as
            // typed.
            Assert.Contains("Shows as  |  New Name", Shown);
            Key(KeyCode.Return);
            Assert.Equal("New <b>Name</b>", Lobby("Name"));
            Assert.Contains("Renamed. Everyone sees the new name.", Shown);

            // A name that is blank once its tags are removed is refused, and the lobby keeps the
            // last name.
            Type("Name", "<b> </b>");
            Click("Rename");
            Assert.Contains("Type a name first", Shown);
            Assert.Equal("New <b>Name</b>", Lobby("Name"));

            // With the name designer present, Design and then Gold wrap the name in that colour's
            // tag.
            NameDesignerStandIn.Install();
            Type("Name", "Night");
            Click("Design");
            Click("Gold");
            Click("Rename");
            Assert.Equal("<color=#FFD24A>Night</color>", Lobby("Name"));
        }

        [Fact]
        public void CapStepsByOneOrTheShiftStepAndStaysInRange()
        {
            Start();
            Open("Session");
            // Plus adds 1 (8 to 9), and shift adds 4 (to 13). Four shift steps down would reach -3
            // but stop at 1, and from 31 a shift step stops at 32.
            Click("+");
            Assert.Equal(9, SteamLobby.Limit);
            Click("+", shift: true);
            Assert.Equal(13, SteamLobby.Limit);
            for (var i = 0; i < 4; i++) Click("-", shift: true);
            Assert.Equal(1, SteamLobby.Limit);
            Run("cap 31");
            Click("+", shift: true);
            Assert.Equal(32, SteamLobby.Limit);
            Assert.Contains("Over 16 is untested", Shown);
        }

        [Fact]
        public void SwitchesAndTagsChangeTheLobbyAndTheSavedSetupComesBackAfterARestart()
        {
            Start();
            Open("Session");
            // Private makes the lobby friends-only and Locked makes it unjoinable, while Ask to
            // join and Chatty each set a lobby key to "1".
            Click("Private");
            Click("Ask to join");
            Click("Locked");
            Click("Chatty");
            Assert.Equal(ELobbyType.k_ELobbyTypeFriendsOnly, SteamLobby.Type);
            Assert.False(SteamLobby.Joinable);
            Assert.Equal("1", Lobby("AskToJoin"));
            Assert.Equal("1", Lobby("TagChat"));
            Click("Save setup");
            Assert.Contains("Saved.", Shown);

            SteamStandIn.OverlayEnabled = false;
            Click("Invite friends");
            Assert.Contains("Steam's overlay is off, so its invite window can't open", Shown);

            // A restart in the same folder comes up public again. The saved setup returns only
            // when Use saved is clicked.
            Start(keepFolder: true);
            Open("Session");
            Assert.Equal(ELobbyType.k_ELobbyTypePublic, SteamLobby.Type);
            Click("Use saved");
            Assert.Contains("Your saved setup is back", Shown);
            Assert.Equal(ELobbyType.k_ELobbyTypeFriendsOnly, SteamLobby.Type);
            Assert.Equal("1", Lobby("TagChat"));
            Assert.Equal("1", Lobby("AskToJoin"));
            // The lobby keeps the name it was hosted with.
            Assert.Equal("Club", Lobby("Name"));
        }

        [Fact]
        public void KickTakesASecondClickWithinThreeSeconds()
        {
            Start();
            Join("Tom");
            Open("Players");
            Assert.Contains("Tom  |  just joined  |  [Kick]  |  [Ban]", Shown);
            // The first Kick arms a confirmation. After 3.1 seconds it has lapsed, so the next
            // Kick only arms it again, and Sure? then kicks.
            Click("Kick");
            Wait(3.1f);
            Click("Kick");
            Assert.True(Here("Tom"));
            Click("Sure?");
            Assert.False(Here("Tom"));
            Assert.Contains("Left this session", Shown);
            // A player who left stays listed with only Ban offered.
            Assert.Contains("Tom  |  just left  |  [Ban]", Shown);
        }

        [Fact]
        public void BanForAnHourReachesTheGameListAndAStayerIsDisconnected()
        {
            Start();
            Join("Tom");
            Join("Sam");
            // A player marked Stays does not leave after the ban on their own.
            GameSession.Players.Single(p => p.Name == "Sam").Stays = true;
            Open("Players");
            Click("1 hour");
            // With 1 hour chosen, the second Ban button (nth 1) targets Sam.
            Click("Ban", nth: 1);
            Click("Sure?");
            Assert.Equal(new[] { Id("Sam").ToString() }, GameSession.Bans.BanServerPlayers);
            var until = Saved().Ban(Id("Sam").ToString()).Until.Value;
            Assert.InRange(until - DateTime.UtcNow, TimeSpan.FromMinutes(59), TimeSpan.FromMinutes(60));

            // The stayer is still present at 4.5 seconds and disconnected by 5.5.
            Wait(4.5f);
            Assert.True(Here("Sam"));
            Wait(1f);
            Assert.False(Here("Sam"));
        }

        [Fact]
        public void PlayersShowEightToAPage()
        {
            Start();
            // The limit is raised so that all ten can join.
            SteamLobby.Limit = 20;
            for (var i = 0; i < 10; i++) Join("P" + i);
            Open("Players");
            // Eight players fit on a page, P0 to P7, so P8 and P9 go to page 2.
            Assert.Contains("P7  |", Shown);
            Assert.DoesNotContain("P8  |", Shown);
            Assert.Contains("Page 1 of 2", Shown);
            Click(">");
            Assert.Contains("P9  |", Shown);
            Assert.DoesNotContain("P7  |", Shown);
        }

        [Fact]
        public void TheRuleAnswersRequestsAndTheHostAnswersTheRest()
        {
            Start();
            Open("Session");
            // With Ask to join on, Ann waits as a request.
            Click("Ask to join");
            Join("Ann");
            Click("Requests");
            // While Away is on, new requests are turned away, so Bob is refused.
            Click("Away");
            Join("Bob");
            Assert.Contains("Turned Bob away (you're away)", Shown);
            Click("Away");
            Click("Let Steam friends in");
            Join("Cat", friend: true);
            Assert.Contains("Let Cat in (a Steam friend)", Shown);
            Assert.True(Here("Cat"));
            // A lock refuses even a Steam friend whom the friends rule would let in.
            Run("lock");
            Join("Dan", friend: true);
            Assert.Contains("Turned Dan away: the session is locked", Shown);
            Run("unlock");

            Join("Eve");
            Join("Gus");
            Wait(0.6f);
            Assert.Contains("Ann  |  just asked  |  [Accept]  |  [Reject]", Shown);
            // Ann, Eve and Gus are waiting, so the third Reject (nth 2) turns Gus down and Accept
            // all lets the other two in.
            Click("Reject", nth: 2);
            Assert.Contains("Turned Gus down", Shown);
            Click("Accept all");
            Assert.Contains("Let 2 players in", Shown);
            Assert.True(Here("Ann") && Here("Eve") && !Here("Bob") && !Here("Dan") && !Here("Gus"));
        }

        [Fact]
        public void ABanShowsItsTimeLeftKeepsANoteAndIsLiftedBySecondClick()
        {
            Start();
            Join("Tom");
            Open("Players");
            Click("Ban");
            Click("Sure?");
            Click("Bans");
            // A ban with no length chosen shows just under a day left right after it is made.
            Assert.Contains("Tom  |  23 h 59 min left  |  [Unban]", Shown);
            Click("Tom");
            Assert.Contains("[Copy ID]  |  [Profile]", Shown);
            // The note is saved after a delay: it is not in the file at 0.5 seconds but is by 1.5.
            Type("Note", "rude");
            Wait(0.5f);
            Assert.Null(Saved().Ban(Id("Tom").ToString()).Note);
            Wait(1f);
            Assert.Equal("rude", Saved().Ban(Id("Tom").ToString()).Note);

            // Unban also needs a second click on Sure?, and it clears both the game's list and the
            // saved record.
            Click("Unban");
            Assert.Contains("[Sure?]", Shown);
            Click("Sure?");
            Assert.Empty(GameSession.Bans.BanServerPlayers);
            Assert.Empty(Saved().Bans);
            Assert.Contains("No one is banned", Shown);
        }

        [Fact]
        public void EndedBansAreLiftedAtTheCheckAndBansLiftedElsewhereDropTheirRecord()
        {
            Start(host: false);
            // Three bans are saved before the restart: one already ended, one missing from the
            // game's list, and one with no end. The game's list holds only 1 and 3.
            new SaveFile
            {
                Bans =
                {
                    new BanInfo { SteamId = "1", Name = "Old", Banned = DateTime.UtcNow.AddDays(-2), Until = DateTime.UtcNow.AddDays(-1) },
                    new BanInfo { SteamId = "2", Name = "Gone", Until = DateTime.UtcNow.AddDays(1) },
                    new BanInfo { SteamId = "3", Name = "Kept" },
                },
            }.Save();
            GameSession.Bans = new BanData();
            GameSession.Bans.Add("1", "Old");
            GameSession.Bans.Add("3", "Kept");
            Start(keepFolder: true);

            Open("Bans");
            // A ban whose end has passed shows as ending until the check runs.
            Assert.Contains("Old  |  ending", Shown);
            // Within 5 seconds the check lifts the ended ban from the game's list. It also drops
            // the record for 2, which was not in that list, and keeps 3.
            Wait(5f);
            Assert.Equal(new[] { "3" }, GameSession.Bans.BanServerPlayers);
            Assert.Contains("Old's ban has ended", Shown);
            Assert.Equal(new[] { "3" }, Saved().Bans.Select(b => b.SteamId));
        }
    }
}
