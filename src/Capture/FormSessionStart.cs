/*
 * Collects a session's number, date, user, speciality and sub-speciality into a SessionInfo and
 * hands it out through CompletedSessionInfo when OK is pressed, along with where, in what colour
 * and at what size the session number is overlaid. Each input's event handler writes its piece
 * into _buildingSessionInfo and then calls CheckOk, which turns OK on only once the required
 * pieces are present. The date is built from a two-digit day typed on the digit buttons and a
 * month chosen from the month buttons, and it is checked again after every press. In manager mode
 * the form edits the user, speciality and sub-speciality lists instead, saving each change through
 * SessionOptionsLoader and undoing it in memory if the save fails. Overlay choices are read from
 * the TheImagerSettings singleton on load and written back when the form closes.
 */
using Capture.Model;
using SessionManager;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Capture
{
    public partial class FormSessionStart : Form
    {

        /// <summary>
        /// The day and month start at today so the date box is already valid when the form opens.
        /// In manager mode the New/Delete buttons are shown and OK/Cancel and the overlay group are
        /// hidden. The width is cut to the date group's right edge plus 20, which leaves out the
        /// session-number group at x=866. Outside manager mode the three list boxes grow upward
        /// into the strip where the hidden New/Delete buttons sit.
        /// </summary>
        public FormSessionStart(SessionOptions sessionOptions, bool isManagerMode)
        {
            _isManagerMode = isManagerMode;
            _sessionOptions = sessionOptions;
            _buildingSessionInfo = new SessionInfo();
            _buildDay = DateTime.Now.ToString("dd");
            _buildMonth = DateTime.Now.ToString("MMM");
            InitializeComponent();
            tbSessionNum.Focus();
            newUserBtn.Visible = isManagerMode;
            newSpecialityBtn.Visible = isManagerMode;
            newSubSpecialityBtn.Visible = isManagerMode;
            deleteUserBtn.Visible = isManagerMode;
            deleteSpecialityBtn.Visible = isManagerMode;
            deleteSubSpecialityBtn.Visible = isManagerMode;
            btnOK.Visible = !isManagerMode;
            btnCancel.Visible = !isManagerMode;

            // The Delete buttons and the sub-speciality New button stay off until their list has a
            // selection; the SelectedIndexChanged handlers turn them on.
            deleteUserBtn.Enabled = false;
            deleteSpecialityBtn.Enabled = false;
            newSubSpecialityBtn.Enabled = false;
            deleteSubSpecialityBtn.Enabled = false;

            if (_isManagerMode)
            {
                this.gbSessionOverlays.Visible = false;
                // adjust main form to fit only session num
                this.Width = gbDate.Right + 20;
            }
            else
            {
                // Resize so user, speciality and subspeciality have 1 extra item on them.
                ResizeListBox(lbUsers);
                ResizeListBox(lbSpecialty);
                ResizeListBox(lbSubSpecialty);
            }
        }

        /// <summary>
        /// Moves the top edge up by 30 pixels and keeps the bottom edge in place. For example,
        /// lbSpecialty at y=49 with height 210 becomes y=19 with height 240.
        /// </summary>
        private static void ResizeListBox(ListBox listBox)
        {
            var size = listBox.Size;
            var location = listBox.Location;
            size.Height += 30;
            location.Y -= 30;
            listBox.Size = size;
            listBox.Location = location;
        }

        private Model.TheImagerSettings Imager
        {
            get
            {
                return Model.TheImagerSettings.Instance;
            }
        }

        /// <summary>
        /// Set only by btnOK_Click, so it stays null after Cancel or closing the window.
        /// </summary>
        public SessionInfo CompletedSessionInfo { get; private set; }

        SessionOptions _sessionOptions;

        /// <summary>
        /// Filled in piece by piece by the input handlers; CheckOk reads it to decide whether OK is
        /// enabled.
        /// </summary>
        SessionInfo _buildingSessionInfo;
        /// <summary>
        /// Month abbreviation in the current culture's spelling, as produced by ToString("MMM").
        /// </summary>
        string _buildMonth;
        /// <summary>
        /// Two-digit day text that BuildDay shifts digits through; it may hold a value that is not
        /// a real day, such as "57".
        /// </summary>
        string _buildDay;
        System.Diagnostics.Process keyboardProc;
        /// <summary>
        /// Chosen overlay position; the radio-button handlers set it and FormClosing stores it as
        /// an int in the settings.
        /// </summary>
        SESSIONOVERLAYPOSITION _OverlayPosn;
        readonly bool _isManagerMode;

        private void FormSessionStart_Load(object sender, EventArgs e)
        {
            // Shows today's date before any key is pressed.
            TryDate();
            foreach (var user in _sessionOptions.ValidUsersList)
            {
                lbUsers.Items.Add(GetDisplayNameForUser(user));
            }

            foreach (var spec in _sessionOptions.SpecialitiesList)
            {
                lbSpecialty.Items.Add(spec.SpecialityName);
            }

            // The colour list is owner-drawn as swatches. Its index order (0 = White through 10 =
            // Cyan) is the number saved in SampleNumOverlayColour, so reordering the entries
            // changes what a stored value means.
            comboColour.DrawMode = DrawMode.OwnerDrawFixed;
            comboColour.DrawItem += new DrawItemEventHandler(this.ComboBoxColour_DrawItem);
            comboColour.DropDownStyle = ComboBoxStyle.DropDownList;
            comboColour.ItemHeight = 19;
            for (int counter = 0; counter <= 10; counter++)
            {
                switch (counter)
                {
                    case 0: comboColour.Items.Add(Color.White); break;
                    case 1: comboColour.Items.Add(Color.LightGray); break;
                    case 2: comboColour.Items.Add(Color.DarkGray); break;
                    case 3: comboColour.Items.Add(Color.DimGray); break;
                    case 4: comboColour.Items.Add(Color.Black); break;
                    case 5: comboColour.Items.Add(Color.Red); break;
                    case 6: comboColour.Items.Add(Color.Green); break;
                    case 7: comboColour.Items.Add(Color.Blue); break;
                    case 8: comboColour.Items.Add(Color.Yellow); break;
                    case 9: comboColour.Items.Add(Color.Magenta); break;
                    case 10: comboColour.Items.Add(Color.Cyan); break;
                    default: continue;
                }
            }
            // A saved index outside 0..10 makes the SelectedIndex setter throw; the empty catch
            // leaves the combo with no selection.
            try
            {
                // initialise user selection
                comboColour.SelectedIndex = Imager.SampleNumOverlayColour;
            }
            catch { }


            // Ten sizes; SampleNumOverlayFontSizeIndx is an index into this list, not a point
            // size. For example, a stored 3 selects 24.
            comboTextSize.Items.Add(12);
            comboTextSize.Items.Add(14);
            comboTextSize.Items.Add(18);
            comboTextSize.Items.Add(24);
            comboTextSize.Items.Add(32);
            comboTextSize.Items.Add(40);
            comboTextSize.Items.Add(48);
            comboTextSize.Items.Add(56);
            comboTextSize.Items.Add(64);
            comboTextSize.Items.Add(72);

            try
            {
                comboTextSize.SelectedIndex = Imager.SampleNumOverlayFontSizeIndx;
            }
            catch { }

            // The stored integer is cast to the enum and the matching radio button is checked, and
            // that fires its CheckedChanged handler.
            try
            {
                _OverlayPosn = (SESSIONOVERLAYPOSITION)Imager.SampleNumOverlayPosition;
                UIUpdateRadioSelection(_OverlayPosn);
            }
            catch { }

            tbSessionNum.Focus();

        }

        /// <summary>
        /// The list box holds only this string, so user lookups elsewhere compare against this same
        /// format.
        /// </summary>
        private static string GetDisplayNameForUser(User user)
        {
            return user.FirstName + " " + user.SecondName;
        }


        private void UIUpdateRadioSelection(SESSIONOVERLAYPOSITION newpos)
        {
            switch (newpos)
            {
                case SESSIONOVERLAYPOSITION.NONE: 
                    rbSampleNumNone.Checked = true;
                    break;
                case SESSIONOVERLAYPOSITION.TOPLEFT:
                    rbSampleNumTL.Checked = true;
                    break;
                case SESSIONOVERLAYPOSITION.TOPRIGHT:
                    rbSampleNumTR.Checked = true;
                    break;
                case SESSIONOVERLAYPOSITION.BOTTOMLEFT:
                    rbSampleNumBL.Checked = true;
                    break;
                case SESSIONOVERLAYPOSITION.BOTTOMRIGHT:
                    rbSampleNumBR.Checked = true;
                    break;
            }

        }

        /// <summary>
        /// Index -1 is drawn when there is no item and is skipped. Each entry is a Color boxed in
        /// Items.
        /// </summary>
        private void ComboBoxColour_DrawItem(Object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;

            //Color for Item
            using (Brush myBrush = new SolidBrush((Color)((ComboBox)sender).Items[e.Index]))
            {
                //Color for rectangle
                e.Graphics.FillRectangle(myBrush, e.Bounds.X + 2, e.Bounds.Y + 1, e.Bounds.Width - 4, e.Bounds.Height - 3);
            }

            // Only the first entry, White, gets a black outline so it shows against a white list
            // background.
            if (e.Index == 0)
                using (var pen = new Pen(Color.Black))
                    e.Graphics.DrawRectangle(pen, e.Bounds.X + 2, e.Bounds.Y + 1, e.Bounds.Width - 4, e.Bounds.Height - 3);//Draw rectangle

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// lbSpecialty is not sorted, so its index lines up with SpecialitiesList and can index it
        /// directly.
        /// </summary>
        private void lbSpecialty_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool specialitySelected = lbSpecialty.SelectedIndex >= 0 && lbSpecialty.SelectedIndex < _sessionOptions.SpecialitiesList.Count;

            deleteSpecialityBtn.Enabled = specialitySelected;
            newSubSpecialityBtn.Enabled = specialitySelected;

            // Clears the sub-speciality choice and runs its handler directly, so SubSpeciality and
            // the sub Delete button are reset even if the index was already -1.
            lbSubSpecialty.SelectedIndex = -1;
            this.lbSubSpecialty_SelectedIndexChanged(sender, e);

            if (!specialitySelected)
                return;

            try
            {
                var speciality = _sessionOptions.SpecialitiesList[lbSpecialty.SelectedIndex];
                _buildingSessionInfo.Speciality = speciality.SpecialityName;
                // Refills the sub-speciality list from the chosen speciality, replacing the items
                // of the previous one.
                lbSubSpecialty.Items.Clear();
                foreach (var subSpeciality in speciality.SubSpecialitiesList)
                {
                    lbSubSpecialty.Items.Add(subSpeciality);
                }
                CheckOk();
            }
            catch { }

        }

        private void lbSubSpecialty_SelectedIndexChanged(object sender, EventArgs e)
        {
            deleteSubSpecialityBtn.Enabled = lbSubSpecialty.SelectedItem != null;

            // With no selection, Text is empty, and CheckOk treats an empty SubSpeciality as
            // missing.
            _buildingSessionInfo.SubSpeciality = lbSubSpecialty.Text;
            CheckOk();
        }

        private void lbUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is only range-checked here. Because lbUsers is sorted, its index does not
            // match ValidUsersList order, so the user is found by display name below.
            bool userSelected = lbUsers.SelectedIndex >= 0 && lbUsers.SelectedIndex < _sessionOptions.ValidUsersList.Count;
            deleteUserBtn.Enabled = userSelected;
            if (!userSelected)
                return;

            try
            {
                var selectedUserName = (string)lbUsers.SelectedItem;
                // Takes the first user whose "First Second" text matches, so two users with the
                // same names resolve to the same entry. If there is no match, First throws and the
                // catch leaves the fields as they were.
                var user = _sessionOptions.ValidUsersList.First(u => GetDisplayNameForUser(u) == selectedUserName);
                _buildingSessionInfo.FirstName = user.FirstName;
                _buildingSessionInfo.SecondName = user.SecondName;
                CheckOk();
            }
            catch { }
        }



        private void btnOK_Click(object sender, EventArgs e)
        {

            this.CompletedSessionInfo = _buildingSessionInfo;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void btnDateMonth_Click(object sender, EventArgs e)
        {
            var b = sender as Button;
            if (b == null)
                return;

            // Button captions are parsed as culture month abbreviations; a caption that does not
            // parse leaves the month unchanged. Formatting back with "MMM" keeps the spelling the
            // same as the Today button produces.
            if (!DateTime.TryParseExact(b.Text, "MMM", CultureInfo.CurrentCulture, DateTimeStyles.None, out var dt))
                return;

            _buildMonth = dt.ToString("MMM");
            TryDate();
        }

        private void btnDateNum_Click(object sender, EventArgs e)
        {
            var b = sender as Button;
            if (b == null)
                return;

            BuildDay(b.Text);
        }

        private void tbSessionNum_TextChanged(object sender, EventArgs e)
        {
            // Writing Text back raises TextChanged again. On that second pass the text is already
            // clean, so it matches and the recursion stops. The caret is moved to the end so
            // typing continues after the replaced text.
            try
            {
                _buildingSessionInfo.SessionNumber = GetSafeFilename(tbSessionNum.Text);
                if (_buildingSessionInfo.SessionNumber != tbSessionNum.Text)
                {
                    tbSessionNum.Text = _buildingSessionInfo.SessionNumber;
                    tbSessionNum.Select(tbSessionNum.Text.Length, 0);
                }
                CheckOk();
            }
            catch
            { }
        }

        /// <summary>
        /// Splits on every character the file system rejects in a name, and also on '.', then joins
        /// the pieces with '_'. For example, "AB/12.3" splits to "AB", "12", "3" and becomes
        /// "AB_12_3".
        /// </summary>
        public string GetSafeFilename(string filename)
        {
            return String.Join("_", (filename.Split(Path.GetInvalidFileNameChars())).SelectMany(a => a.Split('.')));
        }

        /// <summary>
        /// Works as a two-digit register that new digits shift into from the right. For example,
        /// "15" and 7 gives "157", then Substring(1, 2) gives "57"; pressing 0 next gives "70". A
        /// null day starts as "0" plus the digit.
        /// </summary>
        private void BuildDay(string number)
        {
            if (_buildDay == null)
            {
                _buildDay = "0" + number;
                TryDate();
                return;
            }
            _buildDay = _buildDay.Insert(2, number).Substring(1, 2);
            TryDate();
        }

        private void TryDate()
        {
            // TryParse uses the current culture. The month is always the culture's abbreviation,
            // so the day and month are told apart whatever order its short date pattern uses.
            if (DateTime.TryParse(_buildDay + "/" + _buildMonth + "/" + DateTime.Now.Year, out var date))
            {
                tbDate.BackColor = DefaultBackColor;
                // The year is always the current one, so a day and month later than now are taken
                // to mean last year. For example, on 10 March, choosing 20 DEC gives 20 December
                // of the previous year.
                if (date > DateTime.Now)
                    date = date.AddYears(-1);
                tbDate.Text = date.ToString("dd MMMM yyyy");
                // Stored with underscores instead of spaces.
                _buildingSessionInfo.Date = date.ToString("dd_MMMM_yyyy");
                CheckOk();
                return;
            }

            // When parsing fails, the raw parts are shown as day/month/year on a red background
            // and the session date keeps its last valid value.
            if (_buildDay != null)
                tbDate.Text = _buildDay;
            else
                tbDate.Text = "-- ";

            if (_buildMonth != null)
                tbDate.Text += '/' + _buildMonth;
            else
                tbDate.Text += "/ - ";

            tbDate.Text += '/' + DateTime.Now.Year.ToString();
            tbDate.BackColor = Color.PaleVioletRed;
        }

        private void CheckOk()
        {

            // Name and specialty are only required when the setting asks for them. The session
            // number is always required. OK goes off again when a required field is emptied.
            btnOK.Enabled = false;
            if (Model.TheImagerSettings.Instance.SessionStartRequiresSpeciality)
            {
                if (_buildingSessionInfo.FirstName == null || _buildingSessionInfo.SecondName == null) 
                    return;
                if (_buildingSessionInfo.Speciality == null || String.IsNullOrEmpty(_buildingSessionInfo.SubSpeciality))
                    return;
            }

            if (String.IsNullOrEmpty(_buildingSessionInfo.SessionNumber)) return;


            btnOK.Enabled = true;
        }


        private void btnKeyboard_Click(object sender, EventArgs e)
        {
            string path = "C:\\Program Files\\Common Files\\Microsoft Shared\\ink";
            string tabtip = System.IO.Path.Combine(path, "TabTip.exe");
            // Disposing the previous Process only releases its handle and does not close that
            // keyboard. Focus goes back to the session-number box so the on-screen keystrokes land
            // there.
            keyboardProc?.Dispose();
            keyboardProc = System.Diagnostics.Process.Start(tabtip);
            tbSessionNum.Focus();
        }

        /// <summary>
        /// Runs on every close, including Cancel and the window's close box, so overlay choices are
        /// saved even when no session is returned. An empty combo saves -1.
        /// </summary>
        private void FormSessionStart_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_isManagerMode)
            {
                Imager.SampleNumOverlayColour = comboColour.SelectedIndex;
                Imager.SampleNumOverlayFontSizeIndx = comboTextSize.SelectedIndex;
                Imager.SampleNumOverlayPosition = ((int)_OverlayPosn);
            }
        }

        private void btnToday_Click(object sender, EventArgs e)
        {
            // force updates of date to today
            _buildDay = DateTime.Now.ToString("dd");
            _buildMonth = DateTime.Now.ToString("MMM");
            TryDate();
        }


        private void rbSampleNumTL_CheckedChanged(object sender, EventArgs e)
        {
            _OverlayPosn = SESSIONOVERLAYPOSITION.TOPLEFT;
        }

        private void rbSampleNumTR_CheckedChanged(object sender, EventArgs e)
        {
            _OverlayPosn = SESSIONOVERLAYPOSITION.TOPRIGHT;
        }

        private void rbSampleNumBL_CheckedChanged(object sender, EventArgs e)
        {
            _OverlayPosn = SESSIONOVERLAYPOSITION.BOTTOMLEFT;
        }

        private void rbSampleNumBR_CheckedChanged(object sender, EventArgs e)
        {
            _OverlayPosn = SESSIONOVERLAYPOSITION.BOTTOMRIGHT;
        }
        private void rbSampleNumNone_CheckedChanged(object sender, EventArgs e)
        {
            _OverlayPosn = SESSIONOVERLAYPOSITION.NONE;
        }


        public SESSIONOVERLAYPOSITION OverlayPosition
        {
            get { return (_OverlayPosn); }
            set { _OverlayPosn = value; UIUpdateRadioSelection(_OverlayPosn); }
        }

        /// <summary>
        /// Requires a colour to be selected, because the selected item is unboxed to Color.
        /// </summary>
        public Color OverlayColour
        {
            get { return ((Color)comboColour.SelectedItem); }
        }

        /// <summary>
        /// Items are boxed ints, so the selected item unboxes to the point size itself.
        /// </summary>
        public int OverlayFontSize
        {
            get { return ((int)comboTextSize.SelectedItem); }
        }

        /// <summary>
        /// Builds a new spec from the current selections each time it is read. It needs a colour, a
        /// size and a session number to have been set.
        /// </summary>
        public SESSIONOVERLAYSPEC Overlay
        {
            get
            {
                SESSIONOVERLAYSPEC spec = new SESSIONOVERLAYSPEC();
                spec.OverlayColor = OverlayColour;
                spec.OverlayFontSize = OverlayFontSize;
                spec.Position = OverlayPosition;
                spec.SessionNumber = String.Copy(_buildingSessionInfo.SessionNumber);
                return spec;
            }

        }
       
    
        #region New \ Delete sessions options
        private void addSpecialityBtn_Click(object sender, EventArgs e)
        {
            var form = new InputBox("Enter Speciality Name");

            if (form.ShowDialog(this) != DialogResult.OK)
                return;

            var specName = form.InputValue.Trim();

            var speciality = new Speciality() { SpecialityName = specName };

            // The model is changed first, then saved. The list box is updated only on success, and
            // otherwise the change is rolled back so the two stay in step. The new item is
            // appended at the end, which keeps list index and SpecialitiesList position aligned.
            _sessionOptions.SpecialitiesList.Add(speciality);

            if (TrySaveSessionOptions())
            {
                lbSpecialty.Items.Add(specName);
            }
            else
            {
                _sessionOptions.SpecialitiesList.Remove(speciality);
            }
        }

        private void deleteSpecialityBtn_Click(object sender, EventArgs e)
        {
            if (lbSpecialty.SelectedItem == null)
                return;

            var selectedItem = (string)lbSpecialty.SelectedItem;
            // A shallow copy of the list is kept so it can be put back whole if saving fails.
            var prevList = _sessionOptions.SpecialitiesList.ToList();

            // Removes every speciality with this name, while the list box below removes only the
            // first matching item.
            _sessionOptions.SpecialitiesList.RemoveAll(s => s.SpecialityName == selectedItem);

            if (TrySaveSessionOptions())
            {
                lbSpecialty.Items.Remove(selectedItem);
                lbSubSpecialty.Items.Clear();
                // The sub-speciality list is cleared and its handler run so SubSpeciality and the
                // sub Delete button reset.
                this.lbSubSpecialty_SelectedIndexChanged(sender, e);
            }
            else
            {
                _sessionOptions.SpecialitiesList = prevList;
            }
        }

        private void newSubSpecialityBtn_Click(object sender, EventArgs e)
        {
            var form = new InputBox("Enter Sub-Speciality Name");

            if (form.ShowDialog(this) != DialogResult.OK)
                return;

            // The button is enabled only while a speciality is selected, so the lookup by name
            // below finds it.
            var specName = (string)lbSpecialty.SelectedItem;
            var subSpecName = form.InputValue.Trim();

            Speciality speciality = _sessionOptions.SpecialitiesList.First(s => s.SpecialityName == specName);

            speciality.SubSpecialitiesList.Add(subSpecName);

            if (TrySaveSessionOptions())
            {
                lbSubSpecialty.Items.Add(subSpecName);
            }
            else
            {
                speciality.SubSpecialitiesList.Remove(subSpecName);
            }
        }

        private void deleteSubSpecialityBtn_Click(object sender, EventArgs e)
        {
            if (lbSubSpecialty.SelectedItem == null)
                return;

            var selectedSpeciality = (string)lbSpecialty.SelectedItem;
            var selectedSubSpeciality = (string)lbSubSpecialty.SelectedItem;

            Speciality speciality = _sessionOptions.SpecialitiesList.First(s => s.SpecialityName == selectedSpeciality);

            // Removes only the first matching name. If the save fails, the name is re-added at the
            // end of the list rather than at its old position.
            speciality.SubSpecialitiesList.Remove(selectedSubSpeciality);

            if (TrySaveSessionOptions())
            {
                lbSubSpecialty.Items.Remove(selectedSubSpeciality);
            }
            else
            {
                speciality.SubSpecialitiesList.Add(selectedSubSpeciality);
            }
        }

        /// <summary>
        /// Shows the error to the user and returns false so each caller can undo its in-memory
        /// change.
        /// </summary>
        private bool TrySaveSessionOptions()
        {
            if (SessionOptionsLoader.TrySaveSessionOptions(_sessionOptions))
                return true;

            MessageBox.Show("Could not save session options. Check logs for info", "Error", MessageBoxButtons.OK);
            return false;
        }


        private void newUserBtn_Click(object sender, EventArgs e)
        {
            var firstNameInputForm = new InputBox("Enter First Name");
            // Cancelling either name prompt abandons the new user before anything is changed.
            if (firstNameInputForm.ShowDialog(this) != DialogResult.OK)
                return;

            var secondNameInputForm = new InputBox("Enter Second Name");
            if (secondNameInputForm.ShowDialog(this) != DialogResult.OK)
                return;

            User user = new User()
            {
                FirstName = firstNameInputForm.InputValue.Trim(),
                SecondName = secondNameInputForm.InputValue.Trim()
            };

            _sessionOptions.ValidUsersList.Add(user);

            if (TrySaveSessionOptions())
            {
                var displayName = GetDisplayNameForUser(user);
                lbUsers.Items.Add(displayName);
                // lbUsers is sorted, so the new display name lands in alphabetical position rather
                // than at the end.
                lbUsers.Sorted = true;
            }
            else
            {
                _sessionOptions.ValidUsersList.Remove(user);
            }
        }

        private void deleteUserBtn_Click(object sender, EventArgs e)
        {
            if (lbUsers.SelectedItem == null)
                return;

            var selectedUserName = (string)lbUsers.SelectedItem;
            // Finds the user by display name, as the selection handler does, and removes the first
            // match. If the save fails, that user is added back at the end of ValidUsersList.
            var userToDelete = _sessionOptions.ValidUsersList.First(u => GetDisplayNameForUser(u) == selectedUserName);
            _sessionOptions.ValidUsersList.Remove(userToDelete);

            if (TrySaveSessionOptions())
            {
                lbUsers.Items.Remove(selectedUserName);
            }
            else
            {
                _sessionOptions.ValidUsersList.Add(userToDelete);
            }
        }
        #endregion
    }
}
