/*
 * Drives the desktop session-start window and the Capture library end to end. Each test writes or
 * removes the options file, opens FormSessionStart the way the program does through
 * SessionOptionsLoader, then sets its boxes and lists and presses its buttons. It checks both what
 * the form shows and what reached the file on disk. Prompts and message boxes opened during a
 * click are answered by a timer, so a test gets back a list of what each window said. The tests
 * share the options file, the TheImagerSettings singleton and the current culture, so the assembly
 * runs them one at a time.
 */
using Capture;
using Capture.Model;
using SessionManager;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the desktop program and the Capture library do, run through the forms as a
// user works them, then the rules they rest on. Needs a display.
public class DesktopTests : IDisposable
{
    // The program keeps SessionOptions.xml beside the running executable: here, the test host.
    static readonly string OptionsFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "SessionOptions.xml");
    /// <summary>
    /// Imager settings are saved here, in the shared application-data folder. The one test that
    /// writes this file keeps any copy already there and puts it back afterwards.
    /// </summary>
    static readonly string ConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Allatec", "configuration.xml");
    /// <summary>
    /// One serializer serves both Write and Saved, so the tests write and read the file in the same
    /// XML shape.
    /// </summary>
    static readonly XmlSerializer Xml = new XmlSerializer(typeof(SessionOptions));

    /// <summary>
    /// xUnit builds a new instance for each test, so running Dispose here as well means each test
    /// starts with no options file and leaves none.
    /// </summary>
    public DesktopTests() => Dispose();
    /// <summary>
    /// File.Delete does not throw when the file is absent, so this costs nothing when a test never
    /// wrote one.
    /// </summary>
    public void Dispose() => File.Delete(OptionsFile);

    /// <summary>
    /// Write lets a test seed the file before the form loads it. Saved reads back whatever the form
    /// last saved.
    /// </summary>
    static void Write(SessionOptions options) { using (var w = new StreamWriter(OptionsFile)) Xml.Serialize(w, options); }
    static SessionOptions Saved() { using (var r = new StreamReader(OptionsFile)) return (SessionOptions)Xml.Deserialize(r); }
    /// <summary>
    /// Every user gets the second name "Lee", so a user passed as "Ann" is listed as "Ann Lee".
    /// </summary>
    static SessionOptions Options(string user, params Speciality[] specialities)
    {
        var options = new SessionOptions();
        options.ValidUsersList.Add(new User { FirstName = user, SecondName = "Lee" });
        options.SpecialitiesList.AddRange(specialities);
        return options;
    }
    /// <summary>
    /// Sub-specialities are kept in the order given.
    /// </summary>
    static Speciality Spec(string name, params string[] subs) { var s = new Speciality { SpecialityName = name }; s.SubSpecialitiesList.AddRange(subs); return s; }
    // A full disk: the file is there but nothing can be read from it or saved to it.
    static void DiskFull() => Assert.Equal(0, symlink("/dev/full", OptionsFile));
    /// <summary>
    /// libc's symlink returns 0 on success, which DiskFull asserts. This ties those tests to a
    /// Unix-like system that has /dev/full.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc")] static extern int symlink(string target, string path);

    /// <summary>
    /// managerMode goes straight to the form. The tests that add or delete users and specialities
    /// open it with true.
    /// </summary>
    static FormSessionStart Open(bool managerMode)
    {
        SessionOptionsLoader.LoadSessionOptions(out var options);
        var form = new FormSessionStart(options, managerMode);
        form.Show();
        return form;
    }

    /// <summary>
    /// Find searches nested controls as well. Single throws when no control or more than one has
    /// the name, so a renamed control fails the test at once.
    /// </summary>
    static T Get<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();
    /// <summary>
    /// Items are compared by their ToString text, which is what the list shows.
    /// </summary>
    static string[] Items(Form form, string name) => Get<ListBox>(form, name).Items.Cast<object>().Select(i => i.ToString()).ToArray();
    /// <summary>
    /// Setting SelectedItem raises the list's selection-changed event, so the form reacts as it
    /// would to a user's pick.
    /// </summary>
    static void Select(Form form, string list, string item) => Get<ListBox>(form, list).SelectedItem = item;
    /// <summary>
    /// The click runs inside Answering, so any modal prompt its handler opens is answered rather
    /// than blocking the test.
    /// </summary>
    static List<string> Click(Form form, string button, params string[] typed) => Answering(() => Get<Button>(form, button).PerformClick(), typed);

    // Runs act and answers each window it opens as a user would: types the next text (null types
    // nothing) into its text box and presses OK; a start window is read and closed. Returns what
    // each said: a message (Mono's message box keeps it in msgbox_text), a prompt's title, or the
    // start window's users and specialities.
    static List<string> Answering(Action act, params string[] typed)
    {
        var said = new List<string>();
        var queue = new Queue<string>(typed);
        // Forms already open before act, such as the form under test, are never answered or
        // closed.
        var before = Application.OpenForms.Cast<Form>().ToList();
        // A WinForms timer ticks on the UI thread's message loop, which keeps running inside a
        // modal ShowDialog. That lets it answer windows that block act, checking every 50 ms.
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += delegate
            {
                // The newest visible form that was not open before is taken, so with nested
                // prompts the one on top is answered first.
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !before.Contains(f));
                if (top is FormSessionStart)
                {
                    // Users come first, then specialities, joined by commas. One user Ann Lee and
                    // one speciality Eyes give "Ann Lee,Eyes".
                    said.Add(string.Join(",", Items(top, "lbUsers").Concat(Items(top, "lbSpecialty"))));
                    top.Close();
                }
                else if (top != null)
                {
                    // Each window takes one queued text. Once the queue is empty, later windows
                    // are OK'd with nothing typed.
                    var text = queue.Count > 0 ? queue.Dequeue() : null;
                    var box = top.Controls.OfType<TextBox>().FirstOrDefault();
                    if (box != null && text != null) box.Text = text;
                    // When the window has no msgbox_text field, the null falls back to its title.
                    // This is how prompts are recorded as, for example, "Enter First Name".
                    said.Add(top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(top) as string ?? top.Text);
                    ((Button)top.AcceptButton).PerformClick();
                }
            };
            // The timer starts before act because act may sit in a modal loop until the timer
            // closes what it opened.
            timer.Start();
            act();
        }
        // The timer is disposed when the using block ends, so no tick can fire into a later test.
        return said;
    }

    [Fact]
    public void StartShowsTheFilesListsAndStopsWithTheFileKeptWhenLoadingFails()
    {
        // The program's entry point is found through the assembly that holds InputBox and is
        // invoked with no arguments.
        var main = typeof(InputBox).Assembly.EntryPoint;
        Write(Options("Ann", Spec("Eyes")));
        // With a valid file, Main shows the start window, which Answering reads and closes.
        Assert.Equal(new[] { "Ann Lee,Eyes" }, Answering(() => main.Invoke(null, null)));

        // A file that is not XML makes loading fail. Main then reports the failure in a message
        // box, and the bad file is left as it was rather than replaced with defaults.
        File.WriteAllText(OptionsFile, "not xml");
        var said = Answering(() => main.Invoke(null, null));
        Assert.Equal(new[] { "Unable to load settings or create defaults.  The application cannot run." }, said);
        Assert.Equal("not xml", File.ReadAllText(OptionsFile));
    }

    [Fact]
    public void NewUserAsksBothNamesAndDeleteRemovesIt()
    {
        // No file has been written, so the form opens with empty lists.
        using (var form = Open(true))
        {
            // OK pressed on the blank first prompt does nothing; the prompt stays until a name is typed.
            Assert.Equal(new[] { "Enter First Name", "Enter First Name", "Enter Second Name" }, Click(form, "newUserBtn", null, "Zed", "Alpha"));
            Click(form, "newUserBtn", "Amy", "Bee");
            // On screen the users are listed in sorted order, while the file keeps them in the
            // order they were added. So Amy Bee comes first on screen, but Zed comes first in the
            // file.
            Assert.Equal(new[] { "Amy Bee", "Zed Alpha" }, Items(form, "lbUsers"));
            Assert.Equal(new[] { "Zed", "Amy" }, Saved().ValidUsersList.Select(u => u.FirstName));

            Select(form, "lbUsers", "Zed Alpha");
            // A delete is saved at once, leaving only Bee in the file.
            Click(form, "deleteUserBtn");
            Assert.Equal(new[] { "Amy Bee" }, Items(form, "lbUsers"));
            Assert.Equal("Bee", Saved().ValidUsersList.Single().SecondName);
        }
    }

    [Fact]
    public void NewSpecialityIsSavedAndDeleteRemovesEveryOneOfThatName()
    {
        // Two specialities share the name Eyes: the first has the sub-speciality Retina and the
        // second has none.
        Write(Options("Ann", Spec("Eyes", "Retina"), Spec("Ears"), Spec("Eyes")));
        using (var form = Open(true))
        {
            Click(form, "newSpecialityBtn", "Nose");
            // A new speciality is appended after the existing ones, duplicates included.
            Assert.Equal(new[] { "Eyes", "Ears", "Eyes", "Nose" }, Saved().SpecialitiesList.Select(s => s.SpecialityName));

            Select(form, "lbSpecialty", "Eyes");
            // Selecting Eyes shows the sub-specialities of the first Eyes entry.
            Assert.Equal(new[] { "Retina" }, Items(form, "lbSubSpecialty"));
            // Deleting by name removes both Eyes entries, leaving Ears and Nose.
            Click(form, "deleteSpecialityBtn");
            Assert.Empty(Items(form, "lbSubSpecialty"));
            Assert.Equal(new[] { "Ears", "Nose" }, Saved().SpecialitiesList.Select(s => s.SpecialityName));
        }
    }

    [Fact]
    public void SubSpecialitiesAreAddedToTheSelectedSpecialityAndDeleted()
    {
        Write(Options("Ann", Spec("Ears"), Spec("Eyes")));
        using (var form = Open(true))
        {
            Select(form, "lbSpecialty", "Eyes");
            // Each sub-speciality is added to the selected speciality, which is the second in the
            // file (index 1).
            Click(form, "newSubSpecialityBtn", "Retina");
            Click(form, "newSubSpecialityBtn", "Lens");
            Assert.Equal(new[] { "Retina", "Lens" }, Saved().SpecialitiesList[1].SubSpecialitiesList);

            Select(form, "lbSubSpecialty", "Retina");
            Click(form, "deleteSubSpecialityBtn");
            Assert.Equal(new[] { "Lens" }, Items(form, "lbSubSpecialty"));
            Assert.Equal(new[] { "Lens" }, Saved().SpecialitiesList[1].SubSpecialitiesList);
        }
    }

    [Fact]
    public void AFailedSaveUndoesTheChange()
    {
        Write(Options("Ann", Spec("Eyes")));
        using (var form = Open(true))
        {
            // The real file is removed first so that the symlink can be created at its path.
            File.Delete(OptionsFile);
            DiskFull();
            // The save fails. The last thing said is the error message, and Nose is not listed.
            var said = Click(form, "newSpecialityBtn", "Nose");
            Assert.Equal("Could not save session options. Check logs for info", said.Last());
            Assert.Equal(new[] { "Eyes" }, Items(form, "lbSpecialty"));

            // With the symlink gone, the next save creates a normal file. That file holds Eyes and
            // Ears but not Nose, so the failed add was also dropped from the options held in
            // memory.
            File.Delete(OptionsFile);
            Click(form, "newSpecialityBtn", "Ears");
            Assert.Equal(new[] { "Eyes", "Ears" }, Saved().SpecialitiesList.Select(s => s.SpecialityName));
        }
    }

    [Fact]
    public void SessionStartHandsBackWhatWasPickedOrNothingOnCancel()
    {
        Write(Options("Ann", Spec("Eyes", "Retina")));
        // With a speciality required, OK stays off after a speciality is picked and turns on only
        // once a sub-speciality is picked as well.
        TheImagerSettings.Instance.SessionStartRequiresSpeciality = true;
        // A culture whose short dates put the month first.
        var culture = CultureInfo.CurrentCulture;
        // Under en-US, the keys 1 and 3 enter the day 13 and the Mar key sets the month.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        var form = Open(false);
        Get<TextBox>(form, "tbSessionNum").Text = "S1";
        Select(form, "lbUsers", "Ann Lee");
        Select(form, "lbSpecialty", "Eyes");
        Assert.False(Get<Button>(form, "btnOK").Enabled);
        Select(form, "lbSubSpecialty", "Retina");
        foreach (var key in new[] { "btnDate1", "btnDate3", "btnDateMar" })
            Click(form, key);
        Click(form, "btnOK");
        // The culture is restored before the expected date is formatted.
        CultureInfo.CurrentCulture = culture;

        // The expected date is 13 March of this year, or of last year if that day is still ahead.
        // Run in January, for example, the answer is last year's 13 March.
        var day = new DateTime(DateTime.Now.Year, 3, 13);
        if (day > DateTime.Now) day = day.AddYears(-1);
        var info = form.CompletedSessionInfo;
        Assert.Equal(new[] { "Ann", "Lee", "Eyes", "Retina", "S1", day.ToString("dd_MMMM_yyyy") },
            new[] { info.FirstName, info.SecondName, info.Speciality, info.SubSpeciality, info.SessionNumber, info.Date });

        form = Open(false);
        Click(form, "btnCancel");
        // Cancel leaves CompletedSessionInfo null.
        Assert.Null(form.CompletedSessionInfo);
    }

    [Fact]
    public void OverlayChoicesGiveTheSpecAndAreKeptInTheImagerSettings()
    {
        var imager = TheImagerSettings.Instance;
        // Known stored values are set first, so the values read back after Cancel can only have
        // come from the form.
        imager.SampleNumOverlayColour = 0;
        imager.SampleNumOverlayFontSizeIndx = 2;
        imager.SampleNumOverlayPosition = 0;
        var form = Open(false);
        Get<TextBox>(form, "tbSessionNum").Text = "S7";
        Get<RadioButton>(form, "rbSampleNumTR").PerformClick();
        Get<ComboBox>(form, "comboColour").SelectedIndex = 5;
        Get<ComboBox>(form, "comboTextSize").SelectedIndex = 3;

        var spec = form.Overlay;
        // Combo index 5 gives Red and index 3 gives font size 24.
        Assert.Equal((SESSIONOVERLAYPOSITION.TOPRIGHT, Color.Red, 24, "S7"), (spec.Position, spec.OverlayColor, spec.OverlayFontSize, spec.SessionNumber));
        Click(form, "btnCancel");
        // Even on Cancel the choices are written back to the singleton: colour 5, size 3, and
        // top-right stored as position 2.
        Assert.Equal((5, 3, 2), (imager.SampleNumOverlayColour, imager.SampleNumOverlayFontSizeIndx, imager.SampleNumOverlayPosition));
    }

    [Fact]
    public void ImagerSettingsAreSavedToConfigurationXmlAndLoadedBack()
    {
        // Any configuration file already present is kept as bytes so that the finally block can
        // restore it.
        var kept = File.Exists(ConfigFile) ? File.ReadAllBytes(ConfigFile) : null;
        try
        {
            var imager = TheImagerSettings.Instance;
            imager.JpgQuality = 77;
            imager.SaveFile = "Probe";
            imager.Save();
            Assert.Contains("<Property Name=\"JpgQuality\" Value=\"77\" />", File.ReadAllText(ConfigFile));

            // The values are changed in memory so that only Load can bring back 77 and "Probe".
            imager.JpgQuality = 1;
            imager.SaveFile = "";
            imager.Load();
            Assert.Equal((77, "Probe"), (imager.JpgQuality, imager.SaveFile));

            // A file that is not XML fails the load with a plain message.
            File.WriteAllText(ConfigFile, "<Imager><Property");
            // Assert.Throws<Exception> needs that exact type and not a subclass, so Load must
            // throw a plain Exception.
            Assert.Equal("Failed to load configuration.", Assert.Throws<Exception>(() => imager.Load()).Message);
        }
        finally
        {
            // The file is deleted, then rewritten only if one existed before the test.
            File.Delete(ConfigFile);
            if (kept != null) File.WriteAllBytes(ConfigFile, kept);
        }
    }

    [Fact]
    public void DiagnosticsLogWritesTheMessagesToItsFile()
    {
        // StartLogger shows a message box naming the log's path, which Answering captures.
        var said = Answering(() => Assert.True(EventLogger.StartLogger()));
        // The path is everything after the fixed prefix of the message.
        var log = said.Single().Substring("Started Diagnotics Logger in:".Length);
        EventLogger.LogMsg("hello", EventLogger.EVENTTYPE.INFO);
        EventLogger.LogMsg("hidden", EventLogger.EVENTTYPE.VERBOSE);
        EventLogger.StopLogger();

        var text = File.ReadAllText(log);
        // The log is deleted before the assertions, so a failed check leaves no file behind.
        File.Delete(log);
        Assert.Contains("Opening Log", text);
        Assert.Contains("==> INFO:hello", text);
        Assert.DoesNotContain("hidden", text);
        Assert.Contains("CLOSED LOG", text);
    }

    [Fact]
    public void DateKeypadShiftsDigitsInAndShowsAnImpossibleDateRed()
    {
        var form = Open(false);
        var date = Get<TextBox>(form, "tbDate");
        // Feb, then 3, then 0 shifts in the day 30 with the current year. Since 30 February cannot
        // exist, the box turns PaleVioletRed.
        Click(form, "btnDateFeb");
        Click(form, "btnDate3");
        Click(form, "btnDate0");
        Assert.Equal(Color.PaleVioletRed, date.BackColor);
        Assert.Equal("30/Feb/" + DateTime.Now.Year, date.Text);

        // Today replaces the text with today's date in long form and clears the warning colour.
        Click(form, "btnToday");
        Assert.Equal(DateTime.Now.ToString("dd MMMM yyyy"), date.Text);
        Assert.NotEqual(Color.PaleVioletRed, date.BackColor);
        form.Close();
    }

    [Fact]
    public void SessionNumberIsMadeSafeForFileNamesAndAloneEnablesOkUnlessSpecialityIsRequired()
    {
        foreach (var required in new[] { false, true })
        {
            TheImagerSettings.Instance.SessionStartRequiresSpeciality = required;
            var form = Open(false);
            var number = Get<TextBox>(form, "tbSessionNum");
            // Slash and dot are turned into underscores as they are typed, so AB/12.3 becomes
            // AB_12_3.
            number.Text = "AB/12.3";
            Assert.Equal("AB_12_3", number.Text);
            // A session number alone enables OK only when no speciality is required.
            Assert.Equal(!required, Get<Button>(form, "btnOK").Enabled);
            // Clearing the number disables OK again in both modes.
            number.Text = "";
            Assert.False(Get<Button>(form, "btnOK").Enabled);
            form.Close();
        }
    }

    [Fact]
    public void AMissingOptionsFileGivesEmptyListsAndIsNotWritten()
    {
        // Loading reports success with empty lists when the file is missing, and does not create
        // the file.
        Assert.True(SessionOptionsLoader.LoadSessionOptions(out var options));
        Assert.Empty(options.ValidUsersList);
        Assert.False(File.Exists(OptionsFile));
    }
}
