/*
 * Runs the host's in-game Session Manager panel: its tabs edit the Steam lobby, list players who
 * are here or have left, answer join requests, and manage bans. Update watches the lobby and host
 * flag, refreshes the session and request list twice a second, installs the join rule while
 * hosting, runs queued clicks, saves ban notes after a pause, disconnects kicked players who
 * stayed, and reconciles bans every 30 seconds. OnGUI draws the icon and window, building each
 * tab's rows as delegates so the height is known before placement; buttons only queue actions into
 * _clicks, which Update runs. Console commands reuse the same private actions and return the
 * status line they set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OnTogetherMods.Shared;
using Steamworks;
using UnityEngine;

namespace SessionManager
{
    /// <summary>The Session Manager window.</summary>
    internal sealed class ManagerWindow : MonoBehaviour
    {
        /// <summary>
        /// Control names given to the name and note fields; DrawWindow reads the focused control's
        /// name to set _typing, and HandleKeys uses it to decide whether Enter renames or saves the
        /// note.
        /// </summary>
        private const string PanelId = "SessionManager";
        private const string NameField = "SessionManager.Name";
        private const string NoteField = "SessionManager.Note";

        /// <summary>
        /// Layout sizes in panel units; DrawWindow sums them for the panel height and scales the
        /// placed panel by Screen.height / 1080 to get its screen rectangle.
        /// </summary>
        private const float Width = 480f;
        private const float Pad = 10f;
        private const float HeaderHeight = 24f;
        private const float TabHeight = 26f;
        private const float RowHeight = 28f;
        private const float Gap = 4f;
        private const float SectionGap = 8f;
        private const float LabelWidth = 72f;
        private const float SmallButton = 66f;
        private const float TimeWidth = 92f;

        /// <summary>
        /// NameLetterLimit goes to the designer box, while MaxNameChars only caps the text field;
        /// Rename separately rejects names over 8000 UTF-8 bytes. All times below are seconds of
        /// unscaled time.
        /// </summary>
        private const int RowsPerPage = 8;
        private const int NameLetterLimit = 40;
        private const int MaxNameChars = 2000;
        private const int MaxNoteChars = 200;
        private const float RefreshInterval = 0.5f;
        private const float BanCheckInterval = 30f;
        private const float ConfirmSeconds = 3f;
        private const float StatusSeconds = 6f;
        private const float NoticeSeconds = 5f;
        private const float NoteSaveDelay = 1f;
        private const float DisconnectAfter = 5f;

        /// <summary>
        /// Array order must match the Tab and BanLength enums: DrawTabs and BanLengthRow cast the
        /// index to the enum, _pages has one slot per tab name, and Ban looks up the length's name
        /// by (int)_banLength.
        /// </summary>
        private static readonly string[] TabNames = { "Session", "Players", "Requests", "Bans" };
        private static readonly string[] BanLengthNames = { "1 hour", "1 day", "1 week", "Forever" };
        private static readonly Color White = Color.white;
        private static readonly Color Dim = new Color(1f, 1f, 1f, 0.65f);
        private static readonly Color StatusColour = new Color32(255, 217, 102, 255);

        /// <summary>
        /// Set in Awake and cleared in OnDestroy only when it still points at the window being
        /// destroyed.
        /// </summary>
        private static ManagerWindow _instance;

        /// <summary>True while you're typing a name or a note, which keeps the in-game keys away.</summary>
        internal static bool HoldsKeys => _instance != null && _instance._open && _instance._typing && !PanelStack.Hidden;

        /// <summary>The pointer's over the window, so nothing underneath reacts to it.</summary>
        internal static bool IsMouseOver { get; private set; }

        private static Settings S => Plugin.Settings;

        /// <summary>The live window, for the console commands.</summary>
        internal static ManagerWindow Instance => _instance;

        /// <summary>
        /// Read-only views handed to the console commands.
        /// </summary>
        internal bool Hosting => _host;
        internal PlayerLog Players => _log;
        internal Session SessionInfo => _session;

        // ---------------------------------------------------------------------------------
        // State
        // ---------------------------------------------------------------------------------

        private readonly Session _session = new Session();
        /// <summary>
        /// _log tracks who is here and who left, _save holds the saved setup and ban records,
        /// _requests is refilled by RefreshRequests, and _kicks lists players told to leave who get
        /// disconnected if they stay. _lobby is the last lobby Update saw, so a change can be
        /// detected.
        /// </summary>
        private readonly PlayerLog _log = new PlayerLog();
        private readonly SaveFile _save = new SaveFile();
        private readonly List<JoinRequest> _requests = new List<JoinRequest>();
        private readonly List<PendingKick> _kicks = new List<PendingKick>();
        private CSteamID _lobby = CSteamID.Nil;

        private enum Tab { Session, Players, Requests, Bans }

        private enum BanLength { Hour, Day, Week, Forever }

        /// <summary>
        /// The shown page of each tab, indexed by (int)Tab; AddPaged clamps it to the current page
        /// count and SessionChanged zeroes them all.
        /// </summary>
        private readonly int[] _pages = new int[TabNames.Length];
        private BanLength _banLength = BanLength.Day;

        /// <summary>
        /// _away makes Rule turn every request down; it lives only in memory and is reset when the
        /// lobby changes.
        /// </summary>
        private bool _host;
        private bool _open;
        private Tab _tab;
        private bool _away;

        /// <summary>
        /// While _nameEdited is true Update stops copying the session's name into _nameText, so
        /// typing isn't overwritten.
        /// </summary>
        private bool _nameEdited;
        private string _nameText = "";

        /// <summary>
        /// _selectedBan is the Steam ID whose detail rows are open; _noteText is its note buffer,
        /// and _noteDirty with _noteSaveAt hold a pending save.
        /// </summary>
        private string _selectedBan;
        private string _noteText = "";
        private bool _noteDirty;
        private float _noteSaveAt;

        // Kick, Ban and Unban need a second click to go through
        private string _confirm;
        /// <summary>
        /// The key of the armed button and the time until which a second click confirms it.
        /// </summary>
        private float _confirmUntil;

        /// <summary>
        /// Actions queued by OnGUI and run in the next Update, so state only changes outside the
        /// GUI passes.
        /// </summary>
        private readonly List<Action> _clicks = new List<Action>();

        /// <summary>
        /// _status fills the window's bottom row for StatusSeconds; _notice is drawn centred on
        /// screen for NoticeSeconds.
        /// </summary>
        private string _status;
        private float _statusUntil;
        private string _notice;
        private float _noticeUntil;

        private bool _typing;
        /// <summary>
        /// _clearFocus is set by StopTyping and acted on in the next OnGUI, where keyboard focus
        /// can be dropped; _iconClicked carries an icon click from OnGUI into Update.
        /// </summary>
        private bool _clearFocus;
        private bool _iconClicked;
        private float _nextRefresh;
        /// <summary>
        /// Starts at DisconnectAfter, so the first ban check runs five seconds after start, then
        /// every BanCheckInterval.
        /// </summary>
        private float _nextBanCheck = DisconnectAfter;

        private ClickBlocker _blocker;
        /// <summary>
        /// The window's rectangle in screen pixels, used for IsMouseOver and the click blocker.
        /// </summary>
        private Rect _screenRect;

        /// <summary>
        /// Built once by MakeStyles from GUI.skin, which can only be read inside OnGUI.
        /// </summary>
        private GUIStyle _titleStyle;
        private GUIStyle _keyStyle;
        private GUIStyle _labelStyle;
        private GUIStyle _dimStyle;
        private GUIStyle _rightStyle;
        private GUIStyle _centredStyle;
        private GUIStyle _buttonStyle;
        private GUIStyle _pickedStyle;
        private GUIStyle _toggleStyle;
        private GUIStyle _fieldStyle;

        /// <summary>
        /// _canvas draws the panel's backing and styled names, _noticeBox the on-screen notice.
        /// _drawnFrame is the last frame the window was drawn; -100 makes it count as not drawn at
        /// start.
        /// </summary>
        private readonly WindowCanvas _canvas = new WindowCanvas("SessionManager Window");
        private readonly TextBox _noticeBox = new TextBox("SessionManager Notice", TMPro.TextAlignmentOptions.Center);
        private int _drawnFrame = -100;

        /// <summary>
        /// Created once in Awake and reused every frame instead of building new delegates per call;
        /// _rule is installed as JoinRequests.Rule while hosting.
        /// </summary>
        private Func<CSteamID, Answer> _rule;
        private Func<string> _readName;
        private Action<string> _writeName;

        // ---------------------------------------------------------------------------------
        // Lifecycle and per-frame work
        // ---------------------------------------------------------------------------------

        private void Awake()
        {
            _instance = this;
            _rule = Rule;
            _readName = () => _nameText;
            _writeName = NameFromDesigner;
            // Loads the saved setup and ban records before any tab or ban check reads them.
            _save.Load();
            _blocker = new ClickBlocker("OnTogetherMods SessionManager ClickBlocker");
            // Auto answers made by Rule come back through this event so the host sees a notice.
            JoinRequests.Answered += OnAutoAnswered;
        }

        private void OnDestroy()
        {
            // Only the current instance clears the static, so a second window being destroyed
            // doesn't detach the live one.
            if (_instance == this) { _instance = null; IsMouseOver = false; }
            JoinRequests.Answered -= OnAutoAnswered;
            // Takes the rule out of JoinRequests so it no longer calls into this destroyed window.
            JoinRequests.Rule = null;
            _blocker?.Destroy();
            _canvas.Destroy();
            _noticeBox.Destroy();
        }

        private void Update()
        {
            // Errors are logged rather than thrown, and the blocker update after the catch still
            // runs.
            try
            {
                var lobby = Game.Lobby;
                // Host only counts inside a lobby; with no lobby every host-only feature is off.
                var host = lobby != CSteamID.Nil && Game.IsHost;
                // Either a new lobby or a change of host status resets the session state through
                // SessionChanged.
                if (lobby != _lobby || host != _host) SessionChanged(lobby, host);

                if (Time.unscaledTime >= _nextRefresh)
                {
                    // Refreshing the session and request list is throttled to once per
                    // RefreshInterval.
                    _nextRefresh = Time.unscaledTime + RefreshInterval;
                    _session.Refresh(_host ? _lobby : CSteamID.Nil);
                    RefreshRequests();
                }

                // The player log is updated every frame; a non-host passes Nil.
                _log.Update(_host ? _lobby : CSteamID.Nil);

                // Only the host gets asked. Everyone else's requests come to them.
                JoinRequests.Rule = _host ? _rule : null;

                // A click on the icon is dropped unless it happens here rather than in OnGUI
                var iconClicked = _iconClicked;
                _iconClicked = false;
                // The window key only toggles in the world and while the game's own chat or text
                // input isn't active.
                if (iconClicked || (S.WindowKey.Value != KeyCode.None
                                    && Input.GetKeyDown(S.WindowKey.Value) && Game.InWorld && !Game.IsTyping()))
                    Toggle();

                // Copied and cleared before running, so an action that queues another doesn't
                // alter the list being looped; anything it adds runs next Update.
                var clicks = _clicks.ToList();
                _clicks.Clear();
                foreach (var click in clicks) click();

                // While it's focused, the field belongs to whoever's typing in it
                if (!_nameEdited) _nameText = _session.Name;

                // One save once typing stops. Every keystroke would write the file all over again.
                if (_noteDirty && Time.unscaledTime >= _noteSaveAt) SaveNote();

                // Checks every frame for kicked players whose grace period has run out.
                DisconnectStayers();
                if (Time.unscaledTime >= _nextBanCheck) { _nextBanCheck = Time.unscaledTime + BanCheckInterval; CheckBans(); }
            }
            catch (Exception e) { Plugin.Log.LogError(e); }

            // The blocker and IsMouseOver only stay on while the window is open and was drawn
            // within the last two frames. Drawn at frame 100, it still counts at 102 but not at
            // 103, so a window that stopped drawing stops blocking clicks.
            var wanted = _open && Time.frameCount - _drawnFrame <= 2;
            IsMouseOver = wanted && ClickBlocker.MouseIn(_screenRect);
            _blocker?.Update(wanted, _screenRect);
        }

        private void LateUpdate()
        {
            _canvas.LateUpdate();
            _noticeBox.LateUpdate();
        }

        /// <summary>
        /// A change in host status alone keeps edits and pages; a new lobby clears everything tied
        /// to the old session.
        /// </summary>
        private void SessionChanged(CSteamID lobby, bool host)
        {
            var changed = lobby != _lobby;
            _lobby = lobby;
            _host = host;
            if (changed)
            {
                _nameEdited = false;
                _away = false;
                _kicks.Clear();
                _selectedBan = null;
                Array.Clear(_pages, 0, _pages.Length);
            }
            // Zero makes the refresh block in this same Update run straight away for the new
            // lobby.
            _nextRefresh = 0;
        }

        /// <summary>
        /// Closing stops typing and saves a pending note at once instead of waiting for its timer;
        /// opening or closing disarms any confirm.
        /// </summary>
        private void Toggle()
        {
            _open = !_open;
            _confirm = null;
            if (!_open) { StopTyping(); if (_noteDirty) SaveNote(); }
        }

        private void StopTyping()
        {
            _typing = false;
            // The focus itself is dropped in the next OnGUI, where GUIUtility.keyboardControl is
            // set.
            _clearFocus = true;
        }

        private void RefreshRequests()
        {
            // Only the host has requests; JoinRequests.Waiting fills the list, and anyone else
            // gets an empty list.
            if (_host) JoinRequests.Waiting(_requests);
            else _requests.Clear();
        }

        // ---------------------------------------------------------------------------------
        // The rule for letting people in
        // ---------------------------------------------------------------------------------

        private Answer Rule(CSteamID id)
        {
            // Lock and away are checked first, so even friends are turned away while either is on.
            // Otherwise friends get in when LetFriendsIn is on, and everyone else is left waiting
            // for the host to answer by hand.
            if (_session.Locked || _away) return Answer.Reject;
            if (S.LetFriendsIn.Value && Game.IsFriend(id)) return Answer.Accept;
            return Answer.Wait;
        }

        private void OnAutoAnswered(string name, Answer answer)
        {
            // Accept here can only come from the friend rule, so the notice says so; a reject is
            // explained by the lock if the session is locked, otherwise by away.
            if (answer == Answer.Accept) Notice("Let " + name + " in (a Steam friend)");
            else Notice(_session.Locked ? "Turned " + name + " away: the session is locked"
                                        : "Turned " + name + " away (you're away)");
            // The answered request drops out of the list without waiting for the next refresh.
            RefreshRequests();
        }

        private void AnswerRequest(JoinRequest request, bool accept)
        {
            // A false result is treated as the request no longer waiting, for example because the
            // player gave up.
            var done = accept ? JoinRequests.Accept(request.Id) : JoinRequests.Reject(request.Id);
            if (!done) Status(request.Name + " isn't waiting anymore");
            else Status(accept ? "Let " + request.Name + " in" : "Turned " + request.Name + " down");
            RefreshRequests();
        }

        /// <summary>
        /// Walks a copy because accepting may change the waiting list, and counts only requests
        /// that really went through. With 3 waiting and one already gone, the status reads "Let 2
        /// players in".
        /// </summary>
        private void AcceptAll()
        {
            var count = 0;
            foreach (var request in _requests.ToList())
                if (JoinRequests.Accept(request.Id)) count++;
            Status(count == 1 ? "Let 1 player in" : "Let " + count + " players in");
            RefreshRequests();
        }

        // ---------------------------------------------------------------------------------
        // Steam writes, which everyone sees straight away
        // ---------------------------------------------------------------------------------

        private void Rename()
        {
            var text = _nameText ?? "";
            // A name whose text is only tags counts as empty, and over 8000 UTF-8 bytes is refused
            // before Steam is asked.
            if (string.IsNullOrWhiteSpace(PlayerNames.WithoutTags(text))) { Status("Type a name first"); return; }
            if (System.Text.Encoding.UTF8.GetByteCount(text) > 8000) { Status("That name is too long for Steam"); return; }

            // _nameEdited is cleared only on success, so on failure the typed name stays in the
            // field to try again; on success Update pulls the name back from the session.
            if (!_session.SetName(text)) { Status("Steam didn't take the new name"); return; }
            _nameEdited = false;
            Status("Renamed. Everyone sees the new name.");
        }

        /// <summary>
        /// Marks the text as edited so Update keeps it and the Rename button enables.
        /// </summary>
        private void NameFromDesigner(string text)
        {
            _nameText = text ?? "";
            _nameEdited = true;
        }

        /// <summary>
        /// Shift-click moves by S.SizeStep instead of 1, clamped to 1..Lift.Max; with a cap of 8
        /// and a step of 4, shift and minus gives 4. Steam is only asked when the value really
        /// changes.
        /// </summary>
        private void ChangeCap(int direction, bool shift)
        {
            var step = shift ? S.SizeStep.Value : 1;
            var target = Mathf.Clamp(_session.Cap + direction * step, 1, Lift.Max);
            if (target != _session.Cap) Changed(_session.SetCap(target));
        }

        /// <summary>
        /// Only a failure is reported; a success shows up once the session refresh reads the new
        /// value.
        /// </summary>
        private void Changed(bool ok)
        {
            if (!ok) Status("Steam didn't take that change");
        }

        private void Invite()
        {
            // A false return is taken to mean the Steam overlay is off.
            if (!Game.OpenInviteWindow(_session.Lobby)) Status("Steam's overlay is off, so its invite window can't open");
        }

        /// <summary>
        /// Saves the session's live values, not unsent field text. Tags are stored as the keys of
        /// the tags that are on, since TagKeys and Tags run in parallel by index.
        /// </summary>
        private void SaveSetup()
        {
            _save.Setup = new SavedSetup
            {
                Name = _session.Name,
                Players = _session.Cap,
                Listed = _session.Listed,
                AskToJoin = _session.AskToJoin,
                Tags = Session.TagKeys.Where((key, i) => _session.Tags[i]).ToList(),
            };
            Status(_save.Save() ? "Saved. \"Use saved\" puts it all back in a later session."
                                : "Couldn't save. See the BepInEx log.");
        }

        private void UseSetup()
        {
            var setup = _save.Setup;
            if (setup == null) { Status("Nothing saved yet. Click Save setup first."); return; }

            // Each setter runs even after one fails, and ok records whether any failed. A blank
            // saved name is skipped and the current name stays; the cap is clamped to today's
            // range; a tag missing from the list, or a null list, is turned off.
            var ok = true;
            if (!string.IsNullOrWhiteSpace(PlayerNames.WithoutTags(setup.Name ?? "")))
                ok &= _session.SetName(setup.Name);
            ok &= _session.SetCap(Mathf.Clamp(setup.Players, 1, Lift.Max));
            ok &= _session.SetListed(setup.Listed);
            ok &= _session.SetAskToJoin(setup.AskToJoin);
            for (var i = 0; i < Session.TagKeys.Length; i++)
                ok &= _session.SetTag(i, setup.Tags != null && setup.Tags.Contains(Session.TagKeys[i]));

            // Lets Update show the name the session now reports.
            _nameEdited = false;
            Status(ok ? "Your saved setup is back" : "Steam didn't take some of it. Try again.");
        }

        // ---------------------------------------------------------------------------------
        // People
        // ---------------------------------------------------------------------------------

        private void Kick(LoggedPlayer player)
        {
            // IsHere also hands back the player's network ID, which WatchLeaving uses to recognise
            // the same connection later.
            if (!Game.IsHere(player.SteamId, out var id)) { Status(player.Name + " already left"); return; }
            Game.SendAway(id);
            WatchLeaving(player.SteamId, id);
            Status("Kicked " + player.Name + ". They can join again.");
        }

        private void Ban(LoggedPlayer player)
        {
            var now = DateTime.UtcNow;
            // The end time is in UTC; Forever gives null, which marks a ban that never ends.
            DateTime? until = _banLength switch
            {
                BanLength.Hour => now.AddHours(1),
                BanLength.Day => now.AddDays(1),
                BanLength.Week => now.AddDays(7),
                _ => (DateTime?)null,
            };

            // The game's own ban list is written first; the record below only adds length, time
            // and name.
            Game.AddBan(player.SteamId, player.Nick);

            // An existing record is reused, so banning again replaces the old end time instead of
            // adding a second record.
            var record = _save.Ban(player.SteamId);
            if (record == null)
            {
                record = new BanInfo { SteamId = player.SteamId };
                _save.Bans.Add(record);
            }
            record.Name = player.Nick;
            record.Banned = now;
            record.Until = until;
            _save.Save();

            // Someone who already left is banned without being sent away; anyone here is sent away
            // and watched.
            if (Game.IsHere(player.SteamId, out var id)) { Game.SendAway(id); WatchLeaving(player.SteamId, id); }
            var how = until.HasValue ? "for " + BanLengthNames[(int)_banLength] : "for good";
            Status("Banned " + player.Name + " " + how);
        }

        private void Unban(string steamId, string name)
        {
            // Both the game's ban and the saved record go, and an open detail view for this ID
            // closes.
            Game.RemoveBan(steamId);
            var record = _save.Ban(steamId);
            if (record != null) { _save.Bans.Remove(record); _save.Save(); }
            if (_selectedBan == steamId) _selectedBan = null;
            Status("Unbanned " + name);
        }

        private void WatchLeaving(string steamId, PurrNet.PlayerID id)
        {
            // One pending entry per Steam ID: a second kick replaces the first and restarts the
            // DisconnectAfter deadline.
            _kicks.RemoveAll(k => k.SteamId == steamId);
            _kicks.Add(new PendingKick { SteamId = steamId, Id = id, At = Time.unscaledTime + DisconnectAfter });
        }

        private void DisconnectStayers()
        {
            // Walks backwards so RemoveAt doesn't skip the next entry. A due entry is always
            // removed, whether or not anyone is disconnected.
            for (var i = _kicks.Count - 1; i >= 0; i--)
            {
                var pending = _kicks[i];
                if (Time.unscaledTime < pending.At) continue;
                _kicks.RemoveAt(i);

                // Still here, at the same ID
                if (_host && Game.IsHere(pending.SteamId, out var id) && id == pending.Id)
                {
                    Plugin.Log.LogInfo(pending.SteamId + " didn't leave when told to, so they were disconnected.");
                    Game.Disconnect(id);
                }
            }
        }

        /// <summary>Bans that have run out come off the game's own list too, and anyone whose ban
        /// was lifted elsewhere gets their record dropped.</summary>
        private void CheckBans()
        {
            var bans = Game.BanData;
            // Nothing is checked until the game has loaded its ban list.
            if (bans?.BanServerPlayers == null) return;

            var now = DateTime.UtcNow;
            var changed = false;
            foreach (var record in _save.Bans.ToList())
            {
                // Lifting is checked before expiry, so a record whose ID is gone from the game's
                // list is dropped quietly, with no notice. A ban with no end time never ends here.
                var lifted = !bans.BanServerPlayers.Contains(record.SteamId);
                var ended = record.Until.HasValue && record.Until.Value <= now;
                if (lifted) { _save.Bans.Remove(record); changed = true; continue; }
                if (!ended) continue;

                Game.RemoveBan(record.SteamId);
                _save.Bans.Remove(record);
                changed = true;
                Plugin.Log.LogInfo("The ban on " + record.SteamId + " ended.");
                Notice(Game.Styled(Game.Filter(record.Name)) + "'s ban has ended");
            }
            // One save for all removals in this pass.
            if (changed) _save.Save();
        }

        private void SelectBan(string steamId)
        {
            // A pending note is saved for the previous selection before the selection changes.
            if (_noteDirty) SaveNote();
            // Clicking the selected name again closes its details.
            _selectedBan = _selectedBan == steamId ? null : steamId;
            _noteText = _selectedBan == null ? "" : _save.Ban(_selectedBan)?.Note ?? "";
            StopTyping();
        }

        private void SaveNote()
        {
            // Cleared first so an early return doesn't leave a save retrying every frame; nothing
            // is written for a selection that is no longer banned.
            _noteDirty = false;
            var id = _selectedBan;
            if (id == null || !Game.IsBanned(id)) return;

            // Writing this is what gives a ban of their own its details
            var record = _save.Ban(id);
            if (record == null)
            {
                // A ban with no record gets one only when there's a non-blank note. Its name comes
                // from the game's list and it has no end time, so the tab shows "for good" and the
                // details read as banned before Session Manager.
                if (string.IsNullOrWhiteSpace(_noteText)) return;
                var bans = Game.BanData;
                var index = bans.BanServerPlayers.IndexOf(id);
                record = new BanInfo { SteamId = id, Name = Game.BanNick(bans, index) };
                _save.Bans.Add(record);
            }
            // Stored trimmed; the field keeps whatever was typed.
            record.Note = _noteText.Trim();
            _save.Save();
        }

        // ---------------------------------------------------------------------------------
        // The console commands do what the window's buttons do, and hand back the status line
        // ---------------------------------------------------------------------------------

        internal string CommandKick(LoggedPlayer player)
        {
            // Returns the status Kick just set, as the window would show it.
            Kick(player);
            return _status;
        }

        /// <summary>Length is 0 to 3, as in BanLength. A full ban list throws InvalidOperationException.</summary>
        internal string CommandBan(LoggedPlayer player, int length)
        {
            // The window's own choice of length stays as it was.
            var chosen = _banLength;
            // The length is swapped in for this one ban and restored in finally, even if Ban
            // throws.
            _banLength = (BanLength)length;
            try { Ban(player); }
            finally { _banLength = chosen; }
            return _status;
        }

        internal string CommandUnban(string steamId, string name)
        {
            Unban(steamId, name);
            return _status;
        }

        /// <summary>
        /// Returns Steam's answer directly, with no status line.
        /// </summary>
        internal bool CommandLock(bool locked) => _session.SetLocked(locked);

        internal string CommandRename(string name)
        {
            // Treated as if typed into the field, so Rename's checks and messages apply.
            NameFromDesigner(name);
            Rename();
            return _status;
        }

        internal bool CommandCap(int players) => _session.SetCap(players);

        // ---------------------------------------------------------------------------------
        // Notices
        // ---------------------------------------------------------------------------------

        private void Status(string text)
        {
            // A new status replaces the old one and restarts its timer.
            _status = text;
            _statusUntil = Time.unscaledTime + StatusSeconds;
        }

        private void Notice(string text)
        {
            // With notices turned off the text is dropped, not queued.
            if (!S.ShowNotices.Value) return;
            _notice = text;
            _noticeUntil = Time.unscaledTime + NoticeSeconds;
        }

        /// <summary>
        /// The first click arms the key for ConfirmSeconds and returns false; a second click on the
        /// same key in time returns true and disarms it. Clicking Kick for A then Ban for A arms
        /// Ban instead, so each button needs its own pair.
        /// </summary>
        private bool Confirmed(string key)
        {
            if (_confirm == key && Time.unscaledTime < _confirmUntil) { _confirm = null; return true; }
            _confirm = key;
            _confirmUntil = Time.unscaledTime + ConfirmSeconds;
            return false;
        }

        /// <summary>
        /// The armed button reads "Sure?" until the confirm window runs out.
        /// </summary>
        private string ConfirmText(string key, string text)
            => _confirm == key && Time.unscaledTime < _confirmUntil ? "Sure?" : text;

        // ---------------------------------------------------------------------------------
        // Drawing. Styles are built in OnGUI, and clicks are held back until Update.
        // ---------------------------------------------------------------------------------

        private void OnGUI()
        {
            // The icon is drawn even while the window is closed, dimmed for non-hosts, with the
            // waiting request count as its note.
            if (S.ShowIcon.Value)
            {
                var state = !_host ? IconBar.State.Dim : _open ? IconBar.State.Open : IconBar.State.Idle;
                var note = !_host ? "Only the session's host can use it"
                           : _requests.Count > 0 ? Count(_requests.Count, "player") + " asking to join" : null;
                // A left click is only recorded here and acted on in Update.
                if (IconBar.Draw(PanelId, 95, Icon.For(S.Icon.Value), state, "Session Manager",
                                 S.WindowKey.Value, note) == IconBar.Click.Left)
                    _iconClicked = true;
            }
            // Drops keyboard focus requested by StopTyping, which has to happen inside OnGUI.
            if (_clearFocus) { GUIUtility.keyboardControl = 0; _clearFocus = false; }
            if (!_open || !Game.InWorld) _typing = false;

            // While panels are hidden nothing else is drawn, so DrawWindow stops updating
            // _drawnFrame and Update turns the blocker off.
            if (PanelStack.Hidden) return;

            if (_titleStyle == null) MakeStyles();
            // Begin gives the screen width in panel units and a state that End restores in
            // finally.
            var saved = PanelStack.Begin(out var screenWidth);
            try
            {
                if (_open && Game.InWorld) DrawWindow();
                // The notice is centred horizontally at a fixed height, apart from the window.
                if (_notice != null && Time.unscaledTime < _noticeUntil)
                {
                    var size = _noticeBox.Measure(_notice);
                    _noticeBox.Draw(new Rect((screenWidth - size.x) / 2f, 240f, size.x, size.y), _notice);
                }
            }
            catch (Exception e) when (!(e is ExitGUIException)) { Plugin.Log.LogError(e); }
            finally { PanelStack.End(saved); }
        }

        private void DrawWindow()
        {
            // Rows are built first as delegates so the panel's height is known before it is
            // placed.
            var rows = new List<Action<Rect>>();
            if (!_host)
            {
                rows.Add(r => GUI.Label(r, "Only the session's host can use Session Manager.", _dimStyle));
            }
            else
            {
                switch (_tab)
                {
                    case Tab.Session: AddSessionRows(rows); break;
                    case Tab.Players: AddPlayerRows(rows); break;
                    case Tab.Requests: AddRequestRows(rows); break;
                    case Tab.Bans: AddBanRows(rows); break;
                }
            }

            // The host gets the tab row on top of the list
            var tabsRow = _host ? TabHeight + 8f : 0f;
            // With the host on the Session tab's 7 rows: 10 + 24 + 4 + 34 + 7 × 32 + 8 + 28 + 10 =
            // 342.
            var height = Pad + HeaderHeight + Gap + tabsRow + rows.Count * (RowHeight + Gap)
                         + SectionGap + RowHeight + Pad;
            var panel = PanelStack.Place(PanelId, 80, new Vector2(Width, height));

            // Converts panel units to pixels; on a 1440-high screen the ratio is 1.333, so the 480
            // wide panel covers 640 pixels.
            var ratio = Screen.height / 1080f;
            _screenRect = new Rect(panel.x * ratio, panel.y * ratio, panel.width * ratio, panel.height * ratio);
            _drawnFrame = Time.frameCount;

            // Runs before the fields are drawn, so the Enter or Escape it uses never reaches a
            // TextField.
            HandleKeys();
            HandleClickAway(panel);
            _canvas.Back(panel);

            var x = panel.x + Pad;
            var w = panel.width - 2 * Pad;
            var y = panel.y + Pad;

            // Title and key hint share the same rectangle, one aligned left and one right.
            GUI.Label(new Rect(x, y, w, HeaderHeight), "<b>SESSION MANAGER</b>", _titleStyle);
            if (S.WindowKey.Value != KeyCode.None)
                GUI.Label(new Rect(x, y, w, HeaderHeight), S.WindowKey.Value + " to close", _keyStyle);
            y += HeaderHeight + Gap;

            if (_host)
            {
                DrawTabs(new Rect(x, y, w, TabHeight));
                y += TabHeight + 8f;
            }

            foreach (var row in rows) { row(new Rect(x, y, w, RowHeight)); y += RowHeight + Gap; }
            y += Gap;
            DrawStatus(new Rect(x, y, w, RowHeight));

            // Read after the fields are drawn, so it reflects this frame's focus.
            var focused = GUI.GetNameOfFocusedControl();
            _typing = focused == NameField || focused == NoteField;

            // The designer box only appears for the host on the Session tab.
            if (_host && _tab == Tab.Session)
                SessionNameLink.ShowBox(panel, _readName, _writeName, NameLetterLimit);
        }

        private void DrawTabs(Rect row)
        {
            // Tabs split the row evenly; at a width of 460 each tab is (460 − 12) / 4 = 112 wide.
            var width = (row.width - Gap * (TabNames.Length - 1)) / TabNames.Length;
            for (var i = 0; i < TabNames.Length; i++)
            {
                var tab = (Tab)i;
                var label = TabNames[i];
                // Players shows who is here, Requests the waiting count and Bans the game's ban
                // list size; a zero count shows no number.
                var waiting = tab == Tab.Players ? _log.Here.Count : tab == Tab.Requests ? _requests.Count : tab == Tab.Bans ? BanCount() : 0;
                if (waiting > 0) label += " (" + waiting + ")";
                if (GUI.Button(new Rect(row.x + i * (width + Gap), row.y, width, row.height), label,
                               tab == _tab ? _pickedStyle : _buttonStyle) && tab != _tab)
                {
                    // Clicking the open tab does nothing; switching disarms any confirm and drops
                    // typing.
                    _clicks.Add(() => { _tab = tab; _confirm = null; StopTyping(); });
                }
            }
        }

        private void DrawStatus(Rect row)
        {
            // A fresh status takes the row; otherwise the tab's hint shows.
            if (_status != null && Time.unscaledTime < _statusUntil) { _canvas.Name(row, _status, StatusColour); return; }

            string hint;
            // Casting -1 to Tab matches no case, so non-hosts fall through to the default hint.
            switch (_host ? _tab : (Tab)(-1))
            {
                case Tab.Session: hint = "Changes reach everyone straight away"; break;
                case Tab.Players: hint = "Kick lets them join again. Ban keeps them out."; break;
                case Tab.Requests: hint = "Requests also show in the game's popup"; break;
                case Tab.Bans: hint = "Click a name for its details and a note"; break;
                default: hint = "The host is whoever started the session"; break;
            }
            GUI.Label(row, hint, _dimStyle);
        }

        // ----- Session tab -------------------------------------------------------------

        private void AddSessionRows(List<Action<Rect>> rows)
        {
            rows.Add(NameRow);

            // The preview follows the field text, not Steam's name, and shows a placeholder when
            // there's no visible text.
            var shown = string.IsNullOrWhiteSpace(PlayerNames.WithoutTags(_nameText ?? "")) ? "<alpha=#80>(no name)"
                        : PlayerNames.ForText(_nameText);
            rows.Add(r =>
            {
                GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Shows as", _dimStyle);
                _canvas.Name(new Rect(r.x + LabelWidth, r.y, r.width - LabelWidth, r.height), shown, White);
            });

            rows.Add(PlayersRow);
            rows.Add(ListedRow);
            rows.Add(JoiningRow);
            rows.Add(TagsRow);
            rows.Add(SetupRow);
        }

        private void NameRow(Rect r)
        {
            var designer = SessionNameLink.HasDesigner;
            // Rename takes 76 wide, plus 74 for Design when a designer is available.
            var buttons = 76f + (designer ? 74f : 0f);

            GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Name", _labelStyle);
            var field = new Rect(r.x + LabelWidth, r.y, r.width - LabelWidth - buttons - Gap, r.height);

            GUI.SetNextControlName(NameField);
            var typed = GUI.TextField(field, _nameText ?? "", MaxNameChars, _fieldStyle);
            // Any change in the field marks the name as edited, which stops Update from replacing
            // it.
            if (typed != (_nameText ?? "")) { _nameText = typed; _nameEdited = true; }

            var x = field.xMax + Gap;
            if (designer)
            {
                if (GUI.Button(new Rect(x, r.y, 70f, r.height), "Design", _buttonStyle))
                    _clicks.Add(() => { StopTyping(); SessionNameLink.OpenDesigner(); });
                x += 74f;
            }

            // GUI.enabled is restored afterwards so only the Rename button is affected.
            var enabled = GUI.enabled;
            // Rename is only clickable when the typed name differs from the session's.
            GUI.enabled = _nameEdited && _nameText != _session.Name;
            if (GUI.Button(new Rect(x, r.y, 76f, r.height), "Rename", _buttonStyle))
                _clicks.Add(() => { StopTyping(); Rename(); });
            GUI.enabled = enabled;
        }

        private void PlayersRow(Rect r)
        {
            GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Players", _labelStyle);

            var x = r.x + LabelWidth;
            if (GUI.Button(new Rect(x, r.y, 30f, r.height), "-", _buttonStyle))
            { var shift = Event.current.shift; _clicks.Add(() => ChangeCap(-1, shift)); }
            GUI.Label(new Rect(x + 30, r.y, 46f, r.height), _session.Cap.ToString(), _centredStyle);
            if (GUI.Button(new Rect(x + 30 + 46, r.y, 30f, r.height), "+", _buttonStyle))
            { var shift = Event.current.shift; _clicks.Add(() => ChangeCap(+1, shift)); }

            // Says full when members reach the cap, otherwise shows the ceiling Lift.Max.
            var note = _session.Members >= _session.Cap ? _session.Members + " here: full" : _session.Members + " here, up to " + Lift.Max;
            if (Lift.Experimental(_session.Cap)) note += ". Over 16 is untested";
            var beside = x + 30f + 46f + 30f + 8f;
            GUI.Label(new Rect(beside, r.y, r.xMax - beside, r.height), note, _dimStyle);
        }

        private void ListedRow(Rect r)
        {
            GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Listed", _labelStyle);
            var x = r.x + LabelWidth;
            // Clicking the option that is already picked does nothing.
            if (GUI.Button(new Rect(x, r.y, 80f, r.height), "Public", _session.Listed ? _pickedStyle : _buttonStyle)
                && !_session.Listed) _clicks.Add(() => Changed(_session.SetListed(true)));
            if (GUI.Button(new Rect(x + 80 + Gap, r.y, 80f, r.height), "Private", _session.Listed ? _buttonStyle : _pickedStyle)
                && _session.Listed) _clicks.Add(() => Changed(_session.SetListed(false)));
            var beside = x + 160 + Gap + 8f;
            GUI.Label(new Rect(beside, r.y, r.xMax - beside, r.height),
                      _session.Listed ? "In everyone's session list" : "Friends and invites only", _dimStyle);
        }

        private void JoiningRow(Rect r)
        {
            GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Joining", _labelStyle);
            var x = r.x + LabelWidth;
            // Vertical offset that centres the 18 high toggles in the row.
            var check = (r.height - 18f) / 2f;

            var askWidth = _toggleStyle.CalcSize(new GUIContent(" Ask to join")).x;
            var ask = GUI.Toggle(new Rect(x, r.y + check, askWidth, 18f), _session.AskToJoin, " Ask to join", _toggleStyle);
            // The toggle shows the session's value, so it only flips once Steam reports the
            // change.
            if (ask != _session.AskToJoin) _clicks.Add(() => Changed(_session.SetAskToJoin(ask)));
            x += askWidth + 14f;

            var lockWidth = _toggleStyle.CalcSize(new GUIContent(" Locked")).x;
            var locked = GUI.Toggle(new Rect(x, r.y + check, lockWidth, 18f), _session.Locked, " Locked", _toggleStyle);
            if (locked != _session.Locked) _clicks.Add(() => Changed(_session.SetLocked(locked)));
            x += lockWidth + Pad;

            // Locked outranks ask-to-join when choosing the hint.
            var note = _session.Locked ? "No one new can join" : _session.AskToJoin ? "You let each player in" : "Anyone can join";
            GUI.Label(new Rect(x, r.y, r.xMax - x, r.height), note, _dimStyle);
        }

        private void TagsRow(Rect r)
        {
            GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Tags", _labelStyle);
            var x = r.x + LabelWidth;
            var count = Session.TagNames.Length;
            // Tags split the space after the label evenly.
            var width = (r.xMax - x - Gap * (count - 1)) / count;
            for (var i = 0; i < count; i++)
            {
                // A copy of i for the closure; a for loop's variable is shared by every iteration,
                // so capturing i directly would see its final value.
                var tag = i;
                var on = _session.Tags[i];
                if (GUI.Button(new Rect(x + i * (width + Gap), r.y, width, r.height), Session.TagNames[i],
                               on ? _pickedStyle : _buttonStyle))
                {
                    _clicks.Add(() => Changed(_session.SetTag(tag, !on)));
                }
            }
        }

        private void SetupRow(Rect r)
        {
            // Three equal buttons; Use saved is disabled until a setup exists.
            var width = (r.width - 2 * Gap) / 3f;
            if (GUI.Button(new Rect(r.x, r.y, width, r.height), "Invite friends", _buttonStyle))
                _clicks.Add(Invite);
            if (GUI.Button(new Rect(r.x + width + Gap, r.y, width, r.height), "Save setup", _buttonStyle))
                _clicks.Add(SaveSetup);

            var enabled = GUI.enabled;
            GUI.enabled = _save.Setup != null;
            if (GUI.Button(new Rect(r.x + 2 * (width + Gap), r.y, width, r.height), "Use saved", _buttonStyle))
                _clicks.Add(UseSetup);
            GUI.enabled = enabled;
        }

        // ----- Players and Bans tabs ---------------------------------------------------

        private void AddPlayerRows(List<Action<Rect>> rows)
        {
            // The ban length row stays above the paged list, so it shows on every page.
            rows.Add(BanLengthRow);

            var items = new List<Action<Rect>>();
            var now = DateTime.UtcNow;

            foreach (var player in _log.Here)
            {
                var p = player;
                // Under a minute reads "just joined"; after that Span gives the time since
                // joining.
                var time = now - p.Joined < TimeSpan.FromMinutes(1) ? "just joined" : Span(now - p.Joined);
                items.Add(r => PlayerRow(r, p, time, true));
            }

            if (_log.Left.Count > 0)
            {
                // The "Left this session" header is a paged item, so it can land on any page with
                // the players after it.
                items.Add(r => GUI.Label(r, "Left this session", _labelStyle));
                foreach (var player in _log.Left)
                {
                    var p = player;
                    var time = now - p.Left < TimeSpan.FromMinutes(1) ? "just left" : "left " + Span(now - p.Left) + " ago";
                    items.Add(r => PlayerRow(r, p, time, false));
                }
            }

            AddPaged(rows, items, Tab.Players, "No one else is here yet");
        }

        private void BanLengthRow(Rect r)
        {
            GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Ban for", _labelStyle);
            var x = r.x + LabelWidth;
            var count = BanLengthNames.Length;
            var width = (r.xMax - x - Gap * (count - 1)) / count;
            for (var i = 0; i < count; i++)
            {
                var length = (BanLength)i;
                if (GUI.Button(new Rect(x + i * (width + Gap), r.y, width, r.height), BanLengthNames[i],
                               length == _banLength ? _pickedStyle : _buttonStyle))
                {
                    // Only changes the choice; nothing is banned until a Ban is confirmed.
                    _clicks.Add(() => _banLength = length);
                }
            }
        }

        private void PlayerRow(Rect r, LoggedPlayer player, string time, bool here)
        {
            // Room for Kick and Ban side by side, or Ban alone.
            var buttons = here ? SmallButton * 2 + Gap : SmallButton;
            var name = new Rect(r.x, r.y, r.width - buttons - TimeWidth - 8f, r.height);
            _canvas.Name(name, player.Name, here ? White : Dim);
            GUI.Label(new Rect(r.x + name.width + Gap, r.y, TimeWidth, r.height), time, _rightStyle);

            var x = r.xMax - buttons;
            if (here)
            {
                var kickKey = "kick:" + player.SteamId;
                if (GUI.Button(new Rect(x, r.y, SmallButton, r.height), ConfirmText(kickKey, "Kick"), _buttonStyle))
                    _clicks.Add(() => { if (Confirmed(kickKey)) Kick(player); });
                x += SmallButton + Gap;
            }

            // Someone who's left and is already banned can't be banned again
            if (Game.IsBanned(player.SteamId) && !here)
            {
                GUI.Label(new Rect(x, r.y, SmallButton, r.height), "banned", _centredStyle);
                return;
            }
            var banKey = "ban:" + player.SteamId;
            if (GUI.Button(new Rect(x, r.y, SmallButton, r.height), ConfirmText(banKey, "Ban"), _buttonStyle))
                _clicks.Add(() => { if (Confirmed(banKey)) Ban(player); });
        }

        // ----- Requests tab ------------------------------------------------------------

        private void AddRequestRows(List<Action<Rect>> rows)
        {
            rows.Add(RequestSwitchesRow);

            // Only one reason is shown: ask-to-join off first, then locked, then away.
            var state = !_session.AskToJoin ? "Ask to join is off (Session tab), so players join straight in."
                        : _session.Locked ? "The session is locked, so requests are turned away."
                        : _away ? "You're away, so requests are turned away." : null;
            if (state != null) rows.Add(r => GUI.Label(r, state, _dimStyle));

            // Accept all only appears with more than one request waiting.
            if (_requests.Count > 1)
                rows.Add(r =>
                {
                    if (GUI.Button(new Rect(r.x, r.y, 140f, r.height), "Accept all", _buttonStyle))
                        _clicks.Add(AcceptAll);
                });

            var items = new List<Action<Rect>>();
            var now = DateTime.UtcNow;
            foreach (var request in _requests)
            {
                var req = request;
                var time = now - req.Asked < TimeSpan.FromMinutes(1) ? "just asked" : "waiting " + Span(now - req.Asked);
                items.Add(r => RequestRow(r, req, time));
            }

            AddPaged(rows, items, Tab.Requests, "No one is asking to join");
        }

        private void RequestSwitchesRow(Rect r)
        {
            var y = r.y + (r.height - 18f) / 2f;
            var friendsWidth = _toggleStyle.CalcSize(new GUIContent(" Let Steam friends in")).x;
            var friends = GUI.Toggle(new Rect(r.x, y, friendsWidth, 18f), S.LetFriendsIn.Value, " Let Steam friends in", _toggleStyle);
            // LetFriendsIn is a settings value, so it outlives the session; the change is applied
            // in Update.
            if (friends != S.LetFriendsIn.Value) _clicks.Add(() => S.LetFriendsIn.Value = friends);

            var next = r.x + friendsWidth + 16f;
            var awayWidth = _toggleStyle.CalcSize(new GUIContent(" Away (turn everyone down)")).x;
            var away = GUI.Toggle(new Rect(next, y, awayWidth, 18f), _away, " Away (turn everyone down)", _toggleStyle);
            // Away is only held in memory and resets when the lobby changes.
            if (away != _away) _clicks.Add(() => _away = away);
        }

        private void RequestRow(Rect r, JoinRequest request, string time)
        {
            const float buttons = SmallButton * 2 + Gap;
            var name = new Rect(r.x, r.y, r.width - buttons - TimeWidth - 8f, r.height);
            _canvas.Name(name, request.Name, White);
            GUI.Label(new Rect(r.x + name.width + Gap, r.y, TimeWidth, r.height), time, _rightStyle);

            var x = r.xMax - buttons;
            if (GUI.Button(new Rect(x, r.y, SmallButton, r.height), "Accept", _buttonStyle))
                _clicks.Add(() => AnswerRequest(request, true));
            if (GUI.Button(new Rect(x + SmallButton + Gap, r.y, SmallButton, r.height), "Reject", _buttonStyle))
                _clicks.Add(() => AnswerRequest(request, false));
        }

        // ----- Bans tab ----------------------------------------------------------------

        private int BanCount()
        {
            var data = Game.BanData;
            // Zero until the game has loaded its ban list.
            return data?.BanServerPlayers == null ? 0 : data.BanServerPlayers.Count;
        }

        private void AddBanRows(List<Action<Rect>> rows)
        {
            // Without the game's list there's nothing to page, so a single message row stands in.
            var bans = Game.BanData;
            if (bans?.BanServerPlayers == null)
            {
                rows.Add(r => GUI.Label(r, "The game hasn't loaded its ban list yet", _dimStyle));
                return;
            }

            var items = new List<Action<Rect>>();
            for (var i = 0; i < bans.BanServerPlayers.Count; i++)
            {
                var index = i;
                // Each row reads the ban list at draw time, and only the closures on the shown
                // page ever run.
                items.Add(r =>
                {
                    var steamId = bans.BanServerPlayers[index];
                    var nick = Game.Styled(Game.Filter(Game.BanNick(bans, index)));
                    var record = _save.Ban(steamId);
                    var now = DateTime.UtcNow;
                    // No record gives an empty time, no end gives "for good", under a minute left
                    // gives "ending", else Span of what remains.
                    var time = record == null ? ""
                        : !record.Until.HasValue ? "for good"
                        : record.Until.Value - now < TimeSpan.FromMinutes(1) ? "ending"
                        : Span(record.Until.Value - now) + " left";
                    BanRow(r, steamId, nick, time);
                });
            }

            AddPaged(rows, items, Tab.Bans, "No one is banned");

            // Details show only while the selected ID is still on the game's list.
            if (_selectedBan != null && bans.BanServerPlayers.Contains(_selectedBan))
                AddBanDetailRows(rows, _selectedBan);
        }

        private void BanRow(Rect r, string steamId, string name, string time)
        {
            var nameWidth = r.width - SmallButton - TimeWidth - 8f;
            var area = new Rect(r.x, r.y, nameWidth, r.height);
            var open = steamId == _selectedBan;
            // The marker column shows ">" beside the open name, which is also drawn in the status
            // colour.
            GUI.Label(new Rect(r.x, r.y, 16f, r.height), open ? ">" : "", _labelStyle);
            _canvas.Name(new Rect(r.x + 16f, r.y, nameWidth - 16f, r.height), name, open ? StatusColour : White);

            // An invisible button over the name makes it the click spot
            if (GUI.Button(area, GUIContent.none, GUIStyle.none)) _clicks.Add(() => SelectBan(steamId));

            GUI.Label(new Rect(area.xMax + Gap, r.y, TimeWidth, r.height), time, _rightStyle);
            // Unban needs a confirming second click, keyed by the Steam ID.
            var key = "unban:" + steamId;
            if (GUI.Button(new Rect(r.xMax - SmallButton, r.y, SmallButton, r.height), ConfirmText(key, "Unban"), _buttonStyle))
                _clicks.Add(() => { if (Confirmed(key)) Unban(steamId, name); });
        }

        private void AddBanDetailRows(List<Action<Rect>> rows, string steamId)
        {
            var record = _save.Ban(steamId);
            // A record without a ban time, such as one made by SaveNote, reads as banned before
            // Session Manager; otherwise the UTC time is shown in local time, such as "3 Mar,
            // 14:05".
            var when = record == null || record.Banned == default ? "Banned before Session Manager"
                       : "Banned " + record.Banned.ToLocalTime().ToString("d MMM, HH:mm", CultureInfo.InvariantCulture);

            rows.Add(r =>
            {
                GUI.Label(new Rect(r.x, r.y, r.width - 168f, r.height), when, _dimStyle);
                if (GUI.Button(new Rect(r.xMax - 160f - Gap, r.y, 80f, r.height), "Copy ID", _buttonStyle))
                    _clicks.Add(() => { GUIUtility.systemCopyBuffer = steamId; Status("Steam ID copied"); });
                if (GUI.Button(new Rect(r.xMax - 80f, r.y, 80f, r.height), "Profile", _buttonStyle))
                    _clicks.Add(() => { if (!Game.OpenProfile(steamId)) Status("Steam's overlay is off, so the profile can't open"); });
            });

            rows.Add(r =>
            {
                GUI.Label(new Rect(r.x, r.y, LabelWidth, r.height), "Note", _labelStyle);
                GUI.SetNextControlName(NoteField);
                var typed = GUI.TextField(new Rect(r.x + LabelWidth, r.y, r.width - LabelWidth, r.height), _noteText ?? "",
                                          MaxNoteChars, _fieldStyle);
                if (typed != (_noteText ?? ""))
                {
                    _noteText = typed;
                    _noteDirty = true;
                    // Each keystroke pushes the save one NoteSaveDelay further out: typing at 10.0
                    // and 10.4 saves at 11.4.
                    _noteSaveAt = Time.unscaledTime + NoteSaveDelay;
                }
            });
        }

        // ----- Paging ------------------------------------------------------------------

        private void AddPaged(List<Action<Rect>> rows, List<Action<Rect>> items, Tab tab, string empty)
        {
            // An empty list shows one message row and no page controls.
            if (items.Count == 0) { rows.Add(r => GUI.Label(r, empty, _dimStyle)); return; }

            // Ceiling division: 17 items at 8 per page give (17 + 7) / 8 = 3 pages.
            var pages = (items.Count + RowsPerPage - 1) / RowsPerPage;
            // The stored page is clamped and written back, so a shrinking list stays valid: on
            // page 3 of 3 with the list dropping to 8 items, it becomes page 1.
            var page = Mathf.Clamp(_pages[(int)tab], 0, pages - 1);
            _pages[(int)tab] = page;

            rows.AddRange(items.Skip(page * RowsPerPage).Take(RowsPerPage));
            // The navigation row only exists with more than one page, and its closures use the
            // page as it was when the rows were built.
            if (pages > 1)
                rows.Add(r =>
                {
                    var enabled = GUI.enabled;
                    GUI.enabled = page > 0;
                    if (GUI.Button(new Rect(r.x, r.y, 40f, r.height), "<", _buttonStyle))
                        _clicks.Add(() => _pages[(int)tab] = page - 1);
                    GUI.enabled = page < pages - 1;
                    if (GUI.Button(new Rect(r.xMax - 40f, r.y, 40f, r.height), ">", _buttonStyle))
                        _clicks.Add(() => _pages[(int)tab] = page + 1);
                    GUI.enabled = enabled;
                    GUI.Label(new Rect(r.x + 40f, r.y, r.width - 80f, r.height), "Page " + (page + 1) + " of " + pages, _centredStyle);
                });
        }

        // ----- Keys and styling --------------------------------------------------------

        private void HandleKeys()
        {
            var e = Event.current;
            // Only key presses while a field is focused are handled.
            if (e.type != EventType.KeyDown || !_typing) return;

            if (e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter)
            {
                // Which field had focus is read now, since StopTyping clears it before the queued
                // action runs.
                var renaming = GUI.GetNameOfFocusedControl() == NameField;
                _clicks.Add(() =>
                {
                    StopTyping();
                    // Enter renames only from the name field with a real change; otherwise it
                    // saves a pending note at once.
                    if (renaming && _nameEdited && _nameText != _session.Name) Rename();
                    else if (_noteDirty) SaveNote();
                });
                e.Use();
            }
            else if (e.keyCode == KeyCode.Escape)
            {
                // Escape only leaves the field: typed name text stays, and a pending note is still
                // saved by its timer.
                _clicks.Add(StopTyping);
                e.Use();
            }
        }

        private static void HandleClickAway(Rect panel)
        {
            var e = Event.current;
            // A mouse press outside the panel drops keyboard focus, ending typing.
            if (e.type == EventType.MouseDown && !panel.Contains(e.mousePosition))
                GUIUtility.keyboardControl = 0;
        }

        private static string Span(TimeSpan t)
        {
            // Under an hour is whole minutes with at least 1, so 45 seconds reads "1 min". Under a
            // day is hours plus any minutes, so 2 h 5 min; 3 days and 4 hours reads "3 days".
            if (t.TotalHours < 1) return Math.Max(1, (int)t.TotalMinutes) + " min";
            if (t.TotalDays < 1) return t.Minutes > 0 ? (int)t.TotalHours + " h " + t.Minutes + " min" : (int)t.TotalHours + " h";
            return Count((int)t.TotalDays, "day");
        }

        /// <summary>
        /// Adds a plural "s" for any count but 1, zero included.
        /// </summary>
        private static string Count(int n, string thing) => n == 1 ? "1 " + thing : n + " " + thing + "s";

        private void MakeStyles()
        {
            _titleStyle = Label(15, White, TextAnchor.MiddleLeft);
            // Only the title takes rich text, for its bold tag.
            _titleStyle.richText = true;
            _keyStyle = Label(13, Dim, TextAnchor.MiddleRight);
            _labelStyle = Label(15, White, TextAnchor.MiddleLeft);
            _dimStyle = Label(14, Dim, TextAnchor.MiddleLeft);
            _rightStyle = Label(13, Dim, TextAnchor.MiddleRight);
            _centredStyle = Label(15, White, TextAnchor.MiddleCenter);

            _buttonStyle = new GUIStyle(GUI.skin.button) { fontSize = 14, padding = new RectOffset(4, 4, 2, 2) };
            // A copy of the button style with the skin's "on" states, so picked options look
            // pressed.
            _pickedStyle = new GUIStyle(_buttonStyle);
            _pickedStyle.normal = GUI.skin.button.onNormal;
            _pickedStyle.hover = GUI.skin.button.onHover;
            _pickedStyle.active = GUI.skin.button.onActive;
            _toggleStyle = new GUIStyle(GUI.skin.toggle) { fontSize = 14, wordWrap = false };
            // Fields show raw text, with rich text off, so tags typed into a name show as typed.
            _fieldStyle = new GUIStyle(GUI.skin.textField)
            {
                fontSize = 15,
                alignment = TextAnchor.MiddleLeft,
                padding = new RectOffset(8, 8, 4, 4),
                richText = false,
                clipping = TextClipping.Clip,
            };
        }

        /// <summary>
        /// Builds a single-line clipped label with no padding or margin in the given size, colour
        /// and alignment.
        /// </summary>
        private static GUIStyle Label(int size, Color color, TextAnchor alignment)
            => new GUIStyle(GUI.skin.label)
            {
                fontSize = size, alignment = alignment, richText = false, wordWrap = false,
                clipping = TextClipping.Clip,
                padding = new RectOffset(0, 0, 0, 0), margin = new RectOffset(0, 0, 0, 0),
                normal = { textColor = color },
            };

        /// <summary>
        /// Id is the network ID at kick time, and At the unscaled time when DisconnectStayers
        /// checks whether the player is still here.
        /// </summary>
        private sealed class PendingKick
        {
            public string SteamId;
            public PurrNet.PlayerID Id;
            public float At;
        }
    }
}
