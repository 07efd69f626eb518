namespace Capture
{
    partial class FormSessionStart
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSessionStart));
            this.tbSessionNum = new System.Windows.Forms.TextBox();
            this.lbUsers = new System.Windows.Forms.ListBox();
            this.lbSpecialty = new System.Windows.Forms.ListBox();
            this.lbSubSpecialty = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnKeyboard = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.newUserBtn = new System.Windows.Forms.Button();
            this.deleteUserBtn = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.newSubSpecialityBtn = new System.Windows.Forms.Button();
            this.deleteSubSpecialityBtn = new System.Windows.Forms.Button();
            this.newSpecialityBtn = new System.Windows.Forms.Button();
            this.deleteSpecialityBtn = new System.Windows.Forms.Button();
            this.btnDateOct = new System.Windows.Forms.Button();
            this.btnDateMar = new System.Windows.Forms.Button();
            this.btnDateJun = new System.Windows.Forms.Button();
            this.btnDateAug = new System.Windows.Forms.Button();
            this.btnDateSep = new System.Windows.Forms.Button();
            this.btnDateJul = new System.Windows.Forms.Button();
            this.btnDateDec = new System.Windows.Forms.Button();
            this.btnDateMay = new System.Windows.Forms.Button();
            this.btnDateApr = new System.Windows.Forms.Button();
            this.btnDateFeb = new System.Windows.Forms.Button();
            this.btnDateJan = new System.Windows.Forms.Button();
            this.btnDateNov = new System.Windows.Forms.Button();
            this.btnDate0 = new System.Windows.Forms.Button();
            this.btnDate3 = new System.Windows.Forms.Button();
            this.btnDate2 = new System.Windows.Forms.Button();
            this.btnDate1 = new System.Windows.Forms.Button();
            this.btnDate6 = new System.Windows.Forms.Button();
            this.btnDate5 = new System.Windows.Forms.Button();
            this.btnDate4 = new System.Windows.Forms.Button();
            this.btnDate9 = new System.Windows.Forms.Button();
            this.btnDate8 = new System.Windows.Forms.Button();
            this.btnDate7 = new System.Windows.Forms.Button();
            this.tbDate = new System.Windows.Forms.TextBox();
            this.gbDate = new System.Windows.Forms.GroupBox();
            this.btnToday = new System.Windows.Forms.Button();
            this.rbSampleNumNone = new System.Windows.Forms.RadioButton();
            this.rbSampleNumBR = new System.Windows.Forms.RadioButton();
            this.rbSampleNumBL = new System.Windows.Forms.RadioButton();
            this.rbSampleNumTR = new System.Windows.Forms.RadioButton();
            this.rbSampleNumTL = new System.Windows.Forms.RadioButton();
            this.gbSessionOverlays = new System.Windows.Forms.GroupBox();
            this.comboTextSize = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboColour = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.gbDate.SuspendLayout();
            this.gbSessionOverlays.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbSessionNum
            // 
            this.tbSessionNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbSessionNum.Location = new System.Drawing.Point(6, 28);
            this.tbSessionNum.Name = "tbSessionNum";
            this.tbSessionNum.Size = new System.Drawing.Size(207, 29);
            this.tbSessionNum.TabIndex = 0;
            this.tbSessionNum.TextChanged += new System.EventHandler(this.tbSessionNum_TextChanged);
            // 
            // lbUsers
            // 
            this.lbUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbUsers.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbUsers.FormattingEnabled = true;
            this.lbUsers.IntegralHeight = false;
            this.lbUsers.ItemHeight = 24;
            this.lbUsers.Location = new System.Drawing.Point(6, 49);
            this.lbUsers.Name = "lbUsers";
            this.lbUsers.Size = new System.Drawing.Size(228, 518);
            this.lbUsers.Sorted = true;
            this.lbUsers.TabIndex = 3;
            this.lbUsers.SelectedIndexChanged += new System.EventHandler(this.lbUsers_SelectedIndexChanged);
            // 
            // lbSpecialty
            // 
            this.lbSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSpecialty.FormattingEnabled = true;
            this.lbSpecialty.IntegralHeight = false;
            this.lbSpecialty.ItemHeight = 24;
            this.lbSpecialty.Location = new System.Drawing.Point(6, 49);
            this.lbSpecialty.Name = "lbSpecialty";
            this.lbSpecialty.Size = new System.Drawing.Size(359, 210);
            this.lbSpecialty.TabIndex = 1;
            this.lbSpecialty.SelectedIndexChanged += new System.EventHandler(this.lbSpecialty_SelectedIndexChanged);
            // 
            // lbSubSpecialty
            // 
            this.lbSubSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSubSpecialty.FormattingEnabled = true;
            this.lbSubSpecialty.IntegralHeight = false;
            this.lbSubSpecialty.ItemHeight = 24;
            this.lbSubSpecialty.Location = new System.Drawing.Point(6, 300);
            this.lbSubSpecialty.Name = "lbSubSpecialty";
            this.lbSubSpecialty.Size = new System.Drawing.Size(359, 268);
            this.lbSubSpecialty.TabIndex = 2;
            this.lbSubSpecialty.SelectedIndexChanged += new System.EventHandler(this.lbSubSpecialty_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(984, 495);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(106, 88);
            this.btnOK.TabIndex = 51;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(872, 495);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(106, 88);
            this.btnCancel.TabIndex = 50;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbSessionNum);
            this.groupBox1.Controls.Add(this.btnKeyboard);
            this.groupBox1.Location = new System.Drawing.Point(866, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 132);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Session Number";
            // 
            // btnKeyboard
            // 
            this.btnKeyboard.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKeyboard.Location = new System.Drawing.Point(6, 78);
            this.btnKeyboard.Name = "btnKeyboard";
            this.btnKeyboard.Size = new System.Drawing.Size(207, 41);
            this.btnKeyboard.TabIndex = 31;
            this.btnKeyboard.Text = "On Screen Keyboard";
            this.btnKeyboard.UseVisualStyleBackColor = true;
            this.btnKeyboard.Click += new System.EventHandler(this.btnKeyboard_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.newUserBtn);
            this.groupBox2.Controls.Add(this.deleteUserBtn);
            this.groupBox2.Controls.Add(this.lbUsers);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(390, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(240, 575);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "User";
            // 
            // newUserBtn
            // 
            this.newUserBtn.Location = new System.Drawing.Point(79, 18);
            this.newUserBtn.Margin = new System.Windows.Forms.Padding(1);
            this.newUserBtn.Name = "newUserBtn";
            this.newUserBtn.Size = new System.Drawing.Size(72, 26);
            this.newUserBtn.TabIndex = 58;
            this.newUserBtn.Text = " New";
            this.newUserBtn.UseVisualStyleBackColor = true;
            this.newUserBtn.Click += new System.EventHandler(this.newUserBtn_Click);
            // 
            // deleteUserBtn
            // 
            this.deleteUserBtn.Location = new System.Drawing.Point(159, 18);
            this.deleteUserBtn.Margin = new System.Windows.Forms.Padding(1);
            this.deleteUserBtn.Name = "deleteUserBtn";
            this.deleteUserBtn.Size = new System.Drawing.Size(72, 26);
            this.deleteUserBtn.TabIndex = 59;
            this.deleteUserBtn.Text = "Delete";
            this.deleteUserBtn.UseVisualStyleBackColor = true;
            this.deleteUserBtn.Click += new System.EventHandler(this.deleteUserBtn_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.newSubSpecialityBtn);
            this.groupBox3.Controls.Add(this.deleteSubSpecialityBtn);
            this.groupBox3.Controls.Add(this.newSpecialityBtn);
            this.groupBox3.Controls.Add(this.deleteSpecialityBtn);
            this.groupBox3.Controls.Add(this.lbSpecialty);
            this.groupBox3.Controls.Add(this.lbSubSpecialty);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(12, 13);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(372, 575);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Speciality";
            // 
            // newSubSpecialityBtn
            // 
            this.newSubSpecialityBtn.Location = new System.Drawing.Point(210, 269);
            this.newSubSpecialityBtn.Margin = new System.Windows.Forms.Padding(1);
            this.newSubSpecialityBtn.Name = "newSubSpecialityBtn";
            this.newSubSpecialityBtn.Size = new System.Drawing.Size(72, 26);
            this.newSubSpecialityBtn.TabIndex = 56;
            this.newSubSpecialityBtn.Text = "New";
            this.newSubSpecialityBtn.UseVisualStyleBackColor = true;
            this.newSubSpecialityBtn.Click += new System.EventHandler(this.newSubSpecialityBtn_Click);
            // 
            // deleteSubSpecialityBtn
            // 
            this.deleteSubSpecialityBtn.Location = new System.Drawing.Point(290, 269);
            this.deleteSubSpecialityBtn.Margin = new System.Windows.Forms.Padding(1);
            this.deleteSubSpecialityBtn.Name = "deleteSubSpecialityBtn";
            this.deleteSubSpecialityBtn.Size = new System.Drawing.Size(72, 26);
            this.deleteSubSpecialityBtn.TabIndex = 57;
            this.deleteSubSpecialityBtn.Text = "Delete";
            this.deleteSubSpecialityBtn.UseVisualStyleBackColor = true;
            this.deleteSubSpecialityBtn.Click += new System.EventHandler(this.deleteSubSpecialityBtn_Click);
            // 
            // newSpecialityBtn
            // 
            this.newSpecialityBtn.Location = new System.Drawing.Point(210, 18);
            this.newSpecialityBtn.Margin = new System.Windows.Forms.Padding(1);
            this.newSpecialityBtn.Name = "newSpecialityBtn";
            this.newSpecialityBtn.Size = new System.Drawing.Size(72, 26);
            this.newSpecialityBtn.TabIndex = 54;
            this.newSpecialityBtn.Text = "New";
            this.newSpecialityBtn.UseVisualStyleBackColor = true;
            this.newSpecialityBtn.Click += new System.EventHandler(this.addSpecialityBtn_Click);
            // 
            // deleteSpecialityBtn
            // 
            this.deleteSpecialityBtn.Location = new System.Drawing.Point(290, 18);
            this.deleteSpecialityBtn.Margin = new System.Windows.Forms.Padding(1);
            this.deleteSpecialityBtn.Name = "deleteSpecialityBtn";
            this.deleteSpecialityBtn.Size = new System.Drawing.Size(72, 26);
            this.deleteSpecialityBtn.TabIndex = 55;
            this.deleteSpecialityBtn.Text = "Delete";
            this.deleteSpecialityBtn.UseVisualStyleBackColor = true;
            this.deleteSpecialityBtn.Click += new System.EventHandler(this.deleteSpecialityBtn_Click);
            // 
            // btnDateOct
            // 
            this.btnDateOct.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateOct.Location = new System.Drawing.Point(6, 527);
            this.btnDateOct.Name = "btnDateOct";
            this.btnDateOct.Size = new System.Drawing.Size(65, 40);
            this.btnDateOct.TabIndex = 7;
            this.btnDateOct.Text = "OCT";
            this.btnDateOct.UseVisualStyleBackColor = true;
            this.btnDateOct.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateMar
            // 
            this.btnDateMar.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateMar.Location = new System.Drawing.Point(148, 389);
            this.btnDateMar.Name = "btnDateMar";
            this.btnDateMar.Size = new System.Drawing.Size(65, 40);
            this.btnDateMar.TabIndex = 8;
            this.btnDateMar.Text = "MAR";
            this.btnDateMar.UseVisualStyleBackColor = true;
            this.btnDateMar.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateJun
            // 
            this.btnDateJun.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateJun.Location = new System.Drawing.Point(148, 435);
            this.btnDateJun.Name = "btnDateJun";
            this.btnDateJun.Size = new System.Drawing.Size(65, 40);
            this.btnDateJun.TabIndex = 9;
            this.btnDateJun.Text = "JUN";
            this.btnDateJun.UseVisualStyleBackColor = true;
            this.btnDateJun.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateAug
            // 
            this.btnDateAug.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateAug.Location = new System.Drawing.Point(77, 481);
            this.btnDateAug.Name = "btnDateAug";
            this.btnDateAug.Size = new System.Drawing.Size(65, 40);
            this.btnDateAug.TabIndex = 10;
            this.btnDateAug.Text = "AUG";
            this.btnDateAug.UseVisualStyleBackColor = true;
            this.btnDateAug.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateSep
            // 
            this.btnDateSep.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateSep.Location = new System.Drawing.Point(148, 481);
            this.btnDateSep.Name = "btnDateSep";
            this.btnDateSep.Size = new System.Drawing.Size(65, 40);
            this.btnDateSep.TabIndex = 11;
            this.btnDateSep.Text = "SEP";
            this.btnDateSep.UseVisualStyleBackColor = true;
            this.btnDateSep.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateJul
            // 
            this.btnDateJul.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateJul.Location = new System.Drawing.Point(6, 481);
            this.btnDateJul.Name = "btnDateJul";
            this.btnDateJul.Size = new System.Drawing.Size(65, 40);
            this.btnDateJul.TabIndex = 12;
            this.btnDateJul.Text = "JUL";
            this.btnDateJul.UseVisualStyleBackColor = true;
            this.btnDateJul.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateDec
            // 
            this.btnDateDec.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateDec.Location = new System.Drawing.Point(148, 527);
            this.btnDateDec.Name = "btnDateDec";
            this.btnDateDec.Size = new System.Drawing.Size(65, 40);
            this.btnDateDec.TabIndex = 13;
            this.btnDateDec.Text = "DEC";
            this.btnDateDec.UseVisualStyleBackColor = true;
            this.btnDateDec.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateMay
            // 
            this.btnDateMay.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateMay.Location = new System.Drawing.Point(77, 435);
            this.btnDateMay.Name = "btnDateMay";
            this.btnDateMay.Size = new System.Drawing.Size(65, 40);
            this.btnDateMay.TabIndex = 14;
            this.btnDateMay.Text = "MAY";
            this.btnDateMay.UseVisualStyleBackColor = true;
            this.btnDateMay.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateApr
            // 
            this.btnDateApr.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateApr.Location = new System.Drawing.Point(6, 435);
            this.btnDateApr.Name = "btnDateApr";
            this.btnDateApr.Size = new System.Drawing.Size(65, 40);
            this.btnDateApr.TabIndex = 15;
            this.btnDateApr.Text = "APR";
            this.btnDateApr.UseVisualStyleBackColor = true;
            this.btnDateApr.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateFeb
            // 
            this.btnDateFeb.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateFeb.Location = new System.Drawing.Point(77, 389);
            this.btnDateFeb.Name = "btnDateFeb";
            this.btnDateFeb.Size = new System.Drawing.Size(65, 40);
            this.btnDateFeb.TabIndex = 16;
            this.btnDateFeb.Text = "FEB";
            this.btnDateFeb.UseVisualStyleBackColor = true;
            this.btnDateFeb.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateJan
            // 
            this.btnDateJan.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateJan.Location = new System.Drawing.Point(6, 389);
            this.btnDateJan.Name = "btnDateJan";
            this.btnDateJan.Size = new System.Drawing.Size(65, 40);
            this.btnDateJan.TabIndex = 17;
            this.btnDateJan.Text = "JAN";
            this.btnDateJan.UseVisualStyleBackColor = true;
            this.btnDateJan.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDateNov
            // 
            this.btnDateNov.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDateNov.Location = new System.Drawing.Point(77, 527);
            this.btnDateNov.Name = "btnDateNov";
            this.btnDateNov.Size = new System.Drawing.Size(65, 40);
            this.btnDateNov.TabIndex = 18;
            this.btnDateNov.Text = "NOV";
            this.btnDateNov.UseVisualStyleBackColor = true;
            this.btnDateNov.Click += new System.EventHandler(this.btnDateMonth_Click);
            // 
            // btnDate0
            // 
            this.btnDate0.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate0.Location = new System.Drawing.Point(77, 324);
            this.btnDate0.Name = "btnDate0";
            this.btnDate0.Size = new System.Drawing.Size(65, 40);
            this.btnDate0.TabIndex = 6;
            this.btnDate0.Text = "0";
            this.btnDate0.UseVisualStyleBackColor = true;
            this.btnDate0.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate3
            // 
            this.btnDate3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate3.Location = new System.Drawing.Point(148, 277);
            this.btnDate3.Name = "btnDate3";
            this.btnDate3.Size = new System.Drawing.Size(65, 40);
            this.btnDate3.TabIndex = 24;
            this.btnDate3.Text = "3";
            this.btnDate3.UseVisualStyleBackColor = true;
            this.btnDate3.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate2
            // 
            this.btnDate2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate2.Location = new System.Drawing.Point(77, 277);
            this.btnDate2.Name = "btnDate2";
            this.btnDate2.Size = new System.Drawing.Size(65, 40);
            this.btnDate2.TabIndex = 26;
            this.btnDate2.Text = "2";
            this.btnDate2.UseVisualStyleBackColor = true;
            this.btnDate2.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate1
            // 
            this.btnDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate1.Location = new System.Drawing.Point(6, 277);
            this.btnDate1.Name = "btnDate1";
            this.btnDate1.Size = new System.Drawing.Size(65, 40);
            this.btnDate1.TabIndex = 28;
            this.btnDate1.Text = "1";
            this.btnDate1.UseVisualStyleBackColor = true;
            this.btnDate1.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate6
            // 
            this.btnDate6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate6.Location = new System.Drawing.Point(148, 231);
            this.btnDate6.Name = "btnDate6";
            this.btnDate6.Size = new System.Drawing.Size(65, 40);
            this.btnDate6.TabIndex = 27;
            this.btnDate6.Text = "6";
            this.btnDate6.UseVisualStyleBackColor = true;
            this.btnDate6.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate5
            // 
            this.btnDate5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate5.Location = new System.Drawing.Point(77, 231);
            this.btnDate5.Name = "btnDate5";
            this.btnDate5.Size = new System.Drawing.Size(65, 40);
            this.btnDate5.TabIndex = 20;
            this.btnDate5.Text = "5";
            this.btnDate5.UseVisualStyleBackColor = true;
            this.btnDate5.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate4
            // 
            this.btnDate4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate4.Location = new System.Drawing.Point(6, 231);
            this.btnDate4.Name = "btnDate4";
            this.btnDate4.Size = new System.Drawing.Size(65, 40);
            this.btnDate4.TabIndex = 19;
            this.btnDate4.Text = "4";
            this.btnDate4.UseVisualStyleBackColor = true;
            this.btnDate4.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate9
            // 
            this.btnDate9.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate9.Location = new System.Drawing.Point(148, 185);
            this.btnDate9.Name = "btnDate9";
            this.btnDate9.Size = new System.Drawing.Size(65, 40);
            this.btnDate9.TabIndex = 21;
            this.btnDate9.Text = "9";
            this.btnDate9.UseVisualStyleBackColor = true;
            this.btnDate9.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate8
            // 
            this.btnDate8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate8.Location = new System.Drawing.Point(77, 185);
            this.btnDate8.Name = "btnDate8";
            this.btnDate8.Size = new System.Drawing.Size(65, 40);
            this.btnDate8.TabIndex = 23;
            this.btnDate8.Text = "8";
            this.btnDate8.UseVisualStyleBackColor = true;
            this.btnDate8.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // btnDate7
            // 
            this.btnDate7.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDate7.Location = new System.Drawing.Point(6, 185);
            this.btnDate7.Name = "btnDate7";
            this.btnDate7.Size = new System.Drawing.Size(65, 40);
            this.btnDate7.TabIndex = 22;
            this.btnDate7.Text = "7";
            this.btnDate7.UseVisualStyleBackColor = true;
            this.btnDate7.Click += new System.EventHandler(this.btnDateNum_Click);
            // 
            // tbDate
            // 
            this.tbDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbDate.Location = new System.Drawing.Point(6, 33);
            this.tbDate.Name = "tbDate";
            this.tbDate.Size = new System.Drawing.Size(207, 29);
            this.tbDate.TabIndex = 4;
            // 
            // gbDate
            // 
            this.gbDate.Controls.Add(this.btnToday);
            this.gbDate.Controls.Add(this.btnDateOct);
            this.gbDate.Controls.Add(this.tbDate);
            this.gbDate.Controls.Add(this.btnDateNov);
            this.gbDate.Controls.Add(this.btnDate0);
            this.gbDate.Controls.Add(this.btnDateJan);
            this.gbDate.Controls.Add(this.btnDate3);
            this.gbDate.Controls.Add(this.btnDateFeb);
            this.gbDate.Controls.Add(this.btnDate2);
            this.gbDate.Controls.Add(this.btnDateApr);
            this.gbDate.Controls.Add(this.btnDate1);
            this.gbDate.Controls.Add(this.btnDateMay);
            this.gbDate.Controls.Add(this.btnDate6);
            this.gbDate.Controls.Add(this.btnDateDec);
            this.gbDate.Controls.Add(this.btnDate5);
            this.gbDate.Controls.Add(this.btnDateJul);
            this.gbDate.Controls.Add(this.btnDate4);
            this.gbDate.Controls.Add(this.btnDateSep);
            this.gbDate.Controls.Add(this.btnDate9);
            this.gbDate.Controls.Add(this.btnDateAug);
            this.gbDate.Controls.Add(this.btnDate8);
            this.gbDate.Controls.Add(this.btnDateJun);
            this.gbDate.Controls.Add(this.btnDate7);
            this.gbDate.Controls.Add(this.btnDateMar);
            this.gbDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbDate.Location = new System.Drawing.Point(636, 13);
            this.gbDate.Name = "gbDate";
            this.gbDate.Size = new System.Drawing.Size(224, 575);
            this.gbDate.TabIndex = 30;
            this.gbDate.TabStop = false;
            this.gbDate.Text = "Date";
            // 
            // btnToday
            // 
            this.btnToday.Location = new System.Drawing.Point(6, 80);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new System.Drawing.Size(207, 41);
            this.btnToday.TabIndex = 5;
            this.btnToday.Text = "Today";
            this.btnToday.UseVisualStyleBackColor = true;
            this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
            // 
            // rbSampleNumNone
            // 
            this.rbSampleNumNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbSampleNumNone.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSampleNumNone.Checked = true;
            this.rbSampleNumNone.Location = new System.Drawing.Point(16, 101);
            this.rbSampleNumNone.Name = "rbSampleNumNone";
            this.rbSampleNumNone.Size = new System.Drawing.Size(197, 35);
            this.rbSampleNumNone.TabIndex = 16;
            this.rbSampleNumNone.TabStop = true;
            this.rbSampleNumNone.Text = "None";
            this.rbSampleNumNone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbSampleNumNone.UseVisualStyleBackColor = true;
            this.rbSampleNumNone.CheckedChanged += new System.EventHandler(this.rbSampleNumNone_CheckedChanged);
            // 
            // rbSampleNumBR
            // 
            this.rbSampleNumBR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbSampleNumBR.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSampleNumBR.Location = new System.Drawing.Point(140, 60);
            this.rbSampleNumBR.Name = "rbSampleNumBR";
            this.rbSampleNumBR.Size = new System.Drawing.Size(73, 35);
            this.rbSampleNumBR.TabIndex = 3;
            this.rbSampleNumBR.Text = "Bottom Right";
            this.rbSampleNumBR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbSampleNumBR.UseVisualStyleBackColor = true;
            this.rbSampleNumBR.CheckedChanged += new System.EventHandler(this.rbSampleNumBR_CheckedChanged);
            // 
            // rbSampleNumBL
            // 
            this.rbSampleNumBL.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSampleNumBL.Location = new System.Drawing.Point(16, 60);
            this.rbSampleNumBL.Name = "rbSampleNumBL";
            this.rbSampleNumBL.Size = new System.Drawing.Size(73, 35);
            this.rbSampleNumBL.TabIndex = 2;
            this.rbSampleNumBL.Text = "Bottom Left";
            this.rbSampleNumBL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbSampleNumBL.UseVisualStyleBackColor = true;
            this.rbSampleNumBL.CheckedChanged += new System.EventHandler(this.rbSampleNumBL_CheckedChanged);
            // 
            // rbSampleNumTR
            // 
            this.rbSampleNumTR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbSampleNumTR.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSampleNumTR.Location = new System.Drawing.Point(140, 19);
            this.rbSampleNumTR.Name = "rbSampleNumTR";
            this.rbSampleNumTR.Size = new System.Drawing.Size(73, 35);
            this.rbSampleNumTR.TabIndex = 1;
            this.rbSampleNumTR.Text = "Top Right";
            this.rbSampleNumTR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbSampleNumTR.UseVisualStyleBackColor = true;
            this.rbSampleNumTR.CheckedChanged += new System.EventHandler(this.rbSampleNumTR_CheckedChanged);
            // 
            // rbSampleNumTL
            // 
            this.rbSampleNumTL.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSampleNumTL.Location = new System.Drawing.Point(16, 19);
            this.rbSampleNumTL.Name = "rbSampleNumTL";
            this.rbSampleNumTL.Size = new System.Drawing.Size(73, 35);
            this.rbSampleNumTL.TabIndex = 0;
            this.rbSampleNumTL.Text = "Top Left";
            this.rbSampleNumTL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbSampleNumTL.UseVisualStyleBackColor = true;
            this.rbSampleNumTL.CheckedChanged += new System.EventHandler(this.rbSampleNumTL_CheckedChanged);
            // 
            // gbSessionOverlays
            // 
            this.gbSessionOverlays.Controls.Add(this.comboTextSize);
            this.gbSessionOverlays.Controls.Add(this.label2);
            this.gbSessionOverlays.Controls.Add(this.label1);
            this.gbSessionOverlays.Controls.Add(this.comboColour);
            this.gbSessionOverlays.Controls.Add(this.rbSampleNumNone);
            this.gbSessionOverlays.Controls.Add(this.rbSampleNumTL);
            this.gbSessionOverlays.Controls.Add(this.rbSampleNumBR);
            this.gbSessionOverlays.Controls.Add(this.rbSampleNumTR);
            this.gbSessionOverlays.Controls.Add(this.rbSampleNumBL);
            this.gbSessionOverlays.Location = new System.Drawing.Point(866, 153);
            this.gbSessionOverlays.Name = "gbSessionOverlays";
            this.gbSessionOverlays.Size = new System.Drawing.Size(224, 210);
            this.gbSessionOverlays.TabIndex = 53;
            this.gbSessionOverlays.TabStop = false;
            this.gbSessionOverlays.Text = "Session Number Overlay";
            // 
            // comboTextSize
            // 
            this.comboTextSize.FormattingEnabled = true;
            this.comboTextSize.Location = new System.Drawing.Point(86, 174);
            this.comboTextSize.Name = "comboTextSize";
            this.comboTextSize.Size = new System.Drawing.Size(121, 21);
            this.comboTextSize.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 177);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "Text Size";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 146);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Text Colour";
            // 
            // comboColour
            // 
            this.comboColour.FormattingEnabled = true;
            this.comboColour.Location = new System.Drawing.Point(86, 142);
            this.comboColour.Name = "comboColour";
            this.comboColour.Size = new System.Drawing.Size(121, 21);
            this.comboColour.TabIndex = 17;
            // 
            // FormSessionStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1099, 601);
            this.Controls.Add(this.gbSessionOverlays);
            this.Controls.Add(this.gbDate);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(880, 640);
            this.Name = "FormSessionStart";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Session info";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSessionStart_FormClosing);
            this.Load += new System.EventHandler(this.FormSessionStart_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.gbDate.ResumeLayout(false);
            this.gbDate.PerformLayout();
            this.gbSessionOverlays.ResumeLayout(false);
            this.gbSessionOverlays.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TextBox tbSessionNum;
        private System.Windows.Forms.ListBox lbUsers;
        private System.Windows.Forms.ListBox lbSpecialty;
        private System.Windows.Forms.ListBox lbSubSpecialty;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button newUserBtn;
        private System.Windows.Forms.Button deleteUserBtn;
        private System.Windows.Forms.Button newSubSpecialityBtn;
        private System.Windows.Forms.Button deleteSubSpecialityBtn;
        private System.Windows.Forms.Button deleteSpecialityBtn;
        private System.Windows.Forms.Button newSpecialityBtn;
        private System.Windows.Forms.Button btnDateOct;
        private System.Windows.Forms.Button btnDateMar;
        private System.Windows.Forms.Button btnDateJun;
        private System.Windows.Forms.Button btnDateAug;
        private System.Windows.Forms.Button btnDateSep;
        private System.Windows.Forms.Button btnDateJul;
        private System.Windows.Forms.Button btnDateDec;
        private System.Windows.Forms.Button btnDateMay;
        private System.Windows.Forms.Button btnDateApr;
        private System.Windows.Forms.Button btnDateFeb;
        private System.Windows.Forms.Button btnDateJan;
        private System.Windows.Forms.Button btnDateNov;
        private System.Windows.Forms.Button btnDate0;
        private System.Windows.Forms.Button btnDate3;
        private System.Windows.Forms.Button btnDate2;
        private System.Windows.Forms.Button btnDate1;
        private System.Windows.Forms.Button btnDate6;
        private System.Windows.Forms.Button btnDate5;
        private System.Windows.Forms.Button btnDate4;
        private System.Windows.Forms.Button btnDate9;
        private System.Windows.Forms.Button btnDate8;
        private System.Windows.Forms.Button btnDate7;
        private System.Windows.Forms.TextBox tbDate;
        private System.Windows.Forms.GroupBox gbDate;
        private System.Windows.Forms.Button btnKeyboard;
        private System.Windows.Forms.Button btnToday;
        private System.Windows.Forms.RadioButton rbSampleNumNone;
        private System.Windows.Forms.RadioButton rbSampleNumBR;
        private System.Windows.Forms.RadioButton rbSampleNumBL;
        private System.Windows.Forms.RadioButton rbSampleNumTR;
        private System.Windows.Forms.RadioButton rbSampleNumTL;
        private System.Windows.Forms.GroupBox gbSessionOverlays;
        private System.Windows.Forms.ComboBox comboTextSize;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboColour;
    }
}
