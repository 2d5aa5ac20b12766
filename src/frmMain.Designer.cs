namespace AlphaEntryLogViewer
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.picLoading = new System.Windows.Forms.PictureBox();
            this.cmdDatabase = new System.Windows.Forms.Button();
            this.pnlSecCode = new System.Windows.Forms.Panel();
            this.txtSecCode = new System.Windows.Forms.TextBox();
            this.cmdSecCodeOK = new System.Windows.Forms.Button();
            this.cmdSecCodeCancel = new System.Windows.Forms.Button();
            this.cmdSecCode0 = new System.Windows.Forms.Button();
            this.cmdSecCode9 = new System.Windows.Forms.Button();
            this.cmdSecCode8 = new System.Windows.Forms.Button();
            this.cmdSecCode7 = new System.Windows.Forms.Button();
            this.cmdSecCode6 = new System.Windows.Forms.Button();
            this.cmdSecCode5 = new System.Windows.Forms.Button();
            this.cmdSecCode4 = new System.Windows.Forms.Button();
            this.cmdSecCode3 = new System.Windows.Forms.Button();
            this.cmdSecCode2 = new System.Windows.Forms.Button();
            this.lblSecCode = new System.Windows.Forms.Label();
            this.cmdSecCode1 = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.cmdFilter = new System.Windows.Forms.Button();
            this.lblCount = new System.Windows.Forms.Label();
            this.cboActivity = new System.Windows.Forms.ComboBox();
            this.cboResidents = new System.Windows.Forms.ComboBox();
            this.cboEntries = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.oLstLogs = new BrightIdeasSoftware.ObjectListView();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn6 = new BrightIdeasSoftware.OLVColumn();
            this.picPhoto1 = new System.Windows.Forms.PictureBox();
            this.picPhoto2 = new System.Windows.Forms.PictureBox();
            this.listViewPrinter1 = new BrightIdeasSoftware.ListViewPrinter();
            this.cmdPrint = new System.Windows.Forms.Button();
            this.tmrLogs = new System.Windows.Forms.Timer(this.components);
            this.cmsImage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.pnlSecCode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oLstLogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPhoto1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPhoto2)).BeginInit();
            this.cmsImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // picLoading
            // 
            this.picLoading.Image = ((System.Drawing.Image)(resources.GetObject("picLoading.Image")));
            this.picLoading.Location = new System.Drawing.Point(676, 12);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(35, 32);
            this.picLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLoading.TabIndex = 14;
            this.picLoading.TabStop = false;
            this.picLoading.Visible = false;
            // 
            // cmdDatabase
            // 
            this.cmdDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDatabase.Location = new System.Drawing.Point(925, 15);
            this.cmdDatabase.Name = "cmdDatabase";
            this.cmdDatabase.Size = new System.Drawing.Size(100, 47);
            this.cmdDatabase.TabIndex = 7;
            this.cmdDatabase.Text = "Change Database";
            this.cmdDatabase.UseVisualStyleBackColor = true;
            this.cmdDatabase.Click += new System.EventHandler(this.cmdDatabase_Click);
            // 
            // pnlSecCode
            // 
            this.pnlSecCode.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlSecCode.BackColor = System.Drawing.Color.AliceBlue;
            this.pnlSecCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSecCode.Controls.Add(this.txtSecCode);
            this.pnlSecCode.Controls.Add(this.cmdSecCodeOK);
            this.pnlSecCode.Controls.Add(this.cmdSecCodeCancel);
            this.pnlSecCode.Controls.Add(this.cmdSecCode0);
            this.pnlSecCode.Controls.Add(this.cmdSecCode9);
            this.pnlSecCode.Controls.Add(this.cmdSecCode8);
            this.pnlSecCode.Controls.Add(this.cmdSecCode7);
            this.pnlSecCode.Controls.Add(this.cmdSecCode6);
            this.pnlSecCode.Controls.Add(this.cmdSecCode5);
            this.pnlSecCode.Controls.Add(this.cmdSecCode4);
            this.pnlSecCode.Controls.Add(this.cmdSecCode3);
            this.pnlSecCode.Controls.Add(this.cmdSecCode2);
            this.pnlSecCode.Controls.Add(this.lblSecCode);
            this.pnlSecCode.Controls.Add(this.cmdSecCode1);
            this.pnlSecCode.Location = new System.Drawing.Point(128, 448);
            this.pnlSecCode.Name = "pnlSecCode";
            this.pnlSecCode.Size = new System.Drawing.Size(300, 400);
            this.pnlSecCode.TabIndex = 16;
            this.pnlSecCode.Visible = false;
            // 
            // txtSecCode
            // 
            this.txtSecCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSecCode.Location = new System.Drawing.Point(61, 304);
            this.txtSecCode.Name = "txtSecCode";
            this.txtSecCode.Size = new System.Drawing.Size(177, 29);
            this.txtSecCode.TabIndex = 1;
            this.txtSecCode.UseSystemPasswordChar = true;
            this.txtSecCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSecCode_KeyPress);
            // 
            // cmdSecCodeOK
            // 
            this.cmdSecCodeOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSecCodeOK.Location = new System.Drawing.Point(168, 344);
            this.cmdSecCodeOK.Name = "cmdSecCodeOK";
            this.cmdSecCodeOK.Size = new System.Drawing.Size(117, 40);
            this.cmdSecCodeOK.TabIndex = 1;
            this.cmdSecCodeOK.Text = "OK";
            this.cmdSecCodeOK.UseVisualStyleBackColor = true;
            this.cmdSecCodeOK.Click += new System.EventHandler(this.cmdSecCodeOK_Click);
            // 
            // cmdSecCodeCancel
            // 
            this.cmdSecCodeCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSecCodeCancel.Location = new System.Drawing.Point(15, 344);
            this.cmdSecCodeCancel.Name = "cmdSecCodeCancel";
            this.cmdSecCodeCancel.Size = new System.Drawing.Size(117, 40);
            this.cmdSecCodeCancel.TabIndex = 2;
            this.cmdSecCodeCancel.Text = "Cancel";
            this.cmdSecCodeCancel.UseVisualStyleBackColor = true;
            this.cmdSecCodeCancel.Click += new System.EventHandler(this.cmdSecCodeCancel_Click);
            // 
            // cmdSecCode0
            // 
            this.cmdSecCode0.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode0.BackgroundImage")));
            this.cmdSecCode0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode0.FlatAppearance.BorderSize = 0;
            this.cmdSecCode0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode0.Location = new System.Drawing.Point(110, 233);
            this.cmdSecCode0.Name = "cmdSecCode0";
            this.cmdSecCode0.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode0.TabIndex = 12;
            this.cmdSecCode0.TabStop = false;
            this.cmdSecCode0.UseVisualStyleBackColor = true;
            this.cmdSecCode0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode0_MouseDown);
            this.cmdSecCode0.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode0_MouseUp);
            // 
            // cmdSecCode9
            // 
            this.cmdSecCode9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode9.BackgroundImage")));
            this.cmdSecCode9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode9.FlatAppearance.BorderSize = 0;
            this.cmdSecCode9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode9.Location = new System.Drawing.Point(197, 166);
            this.cmdSecCode9.Name = "cmdSecCode9";
            this.cmdSecCode9.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode9.TabIndex = 11;
            this.cmdSecCode9.TabStop = false;
            this.cmdSecCode9.UseVisualStyleBackColor = true;
            this.cmdSecCode9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode9_MouseDown);
            this.cmdSecCode9.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode9_MouseUp);
            // 
            // cmdSecCode8
            // 
            this.cmdSecCode8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode8.BackgroundImage")));
            this.cmdSecCode8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode8.FlatAppearance.BorderSize = 0;
            this.cmdSecCode8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode8.Location = new System.Drawing.Point(110, 166);
            this.cmdSecCode8.Name = "cmdSecCode8";
            this.cmdSecCode8.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode8.TabIndex = 10;
            this.cmdSecCode8.TabStop = false;
            this.cmdSecCode8.UseVisualStyleBackColor = true;
            this.cmdSecCode8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode8_MouseDown);
            this.cmdSecCode8.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode8_MouseUp);
            // 
            // cmdSecCode7
            // 
            this.cmdSecCode7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode7.BackgroundImage")));
            this.cmdSecCode7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode7.FlatAppearance.BorderSize = 0;
            this.cmdSecCode7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode7.Location = new System.Drawing.Point(23, 166);
            this.cmdSecCode7.Name = "cmdSecCode7";
            this.cmdSecCode7.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode7.TabIndex = 9;
            this.cmdSecCode7.TabStop = false;
            this.cmdSecCode7.UseVisualStyleBackColor = true;
            this.cmdSecCode7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode7_MouseDown);
            this.cmdSecCode7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode7_MouseUp);
            // 
            // cmdSecCode6
            // 
            this.cmdSecCode6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode6.BackgroundImage")));
            this.cmdSecCode6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode6.FlatAppearance.BorderSize = 0;
            this.cmdSecCode6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode6.Location = new System.Drawing.Point(197, 99);
            this.cmdSecCode6.Name = "cmdSecCode6";
            this.cmdSecCode6.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode6.TabIndex = 8;
            this.cmdSecCode6.TabStop = false;
            this.cmdSecCode6.UseVisualStyleBackColor = true;
            this.cmdSecCode6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode6_MouseDown);
            this.cmdSecCode6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode6_MouseUp);
            // 
            // cmdSecCode5
            // 
            this.cmdSecCode5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode5.BackgroundImage")));
            this.cmdSecCode5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode5.FlatAppearance.BorderSize = 0;
            this.cmdSecCode5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode5.Location = new System.Drawing.Point(110, 99);
            this.cmdSecCode5.Name = "cmdSecCode5";
            this.cmdSecCode5.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode5.TabIndex = 7;
            this.cmdSecCode5.TabStop = false;
            this.cmdSecCode5.UseVisualStyleBackColor = true;
            this.cmdSecCode5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode5_MouseDown);
            this.cmdSecCode5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode5_MouseUp);
            // 
            // cmdSecCode4
            // 
            this.cmdSecCode4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode4.BackgroundImage")));
            this.cmdSecCode4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode4.FlatAppearance.BorderSize = 0;
            this.cmdSecCode4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode4.Location = new System.Drawing.Point(23, 99);
            this.cmdSecCode4.Name = "cmdSecCode4";
            this.cmdSecCode4.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode4.TabIndex = 6;
            this.cmdSecCode4.TabStop = false;
            this.cmdSecCode4.UseVisualStyleBackColor = true;
            this.cmdSecCode4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode4_MouseDown);
            this.cmdSecCode4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode4_MouseUp);
            // 
            // cmdSecCode3
            // 
            this.cmdSecCode3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode3.BackgroundImage")));
            this.cmdSecCode3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode3.FlatAppearance.BorderSize = 0;
            this.cmdSecCode3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode3.Location = new System.Drawing.Point(197, 32);
            this.cmdSecCode3.Name = "cmdSecCode3";
            this.cmdSecCode3.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode3.TabIndex = 5;
            this.cmdSecCode3.TabStop = false;
            this.cmdSecCode3.UseVisualStyleBackColor = true;
            this.cmdSecCode3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode3_MouseDown);
            this.cmdSecCode3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode3_MouseUp);
            // 
            // cmdSecCode2
            // 
            this.cmdSecCode2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode2.BackgroundImage")));
            this.cmdSecCode2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode2.FlatAppearance.BorderSize = 0;
            this.cmdSecCode2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode2.Location = new System.Drawing.Point(110, 32);
            this.cmdSecCode2.Name = "cmdSecCode2";
            this.cmdSecCode2.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode2.TabIndex = 4;
            this.cmdSecCode2.TabStop = false;
            this.cmdSecCode2.UseVisualStyleBackColor = true;
            this.cmdSecCode2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode2_MouseDown);
            this.cmdSecCode2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode2_MouseUp);
            // 
            // lblSecCode
            // 
            this.lblSecCode.AutoSize = true;
            this.lblSecCode.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecCode.Location = new System.Drawing.Point(35, 9);
            this.lblSecCode.Name = "lblSecCode";
            this.lblSecCode.Size = new System.Drawing.Size(230, 17);
            this.lblSecCode.TabIndex = 1;
            this.lblSecCode.Text = "Please Enter Your Security Code";
            // 
            // cmdSecCode1
            // 
            this.cmdSecCode1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdSecCode1.BackgroundImage")));
            this.cmdSecCode1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdSecCode1.FlatAppearance.BorderSize = 0;
            this.cmdSecCode1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSecCode1.Location = new System.Drawing.Point(23, 32);
            this.cmdSecCode1.Name = "cmdSecCode1";
            this.cmdSecCode1.Size = new System.Drawing.Size(80, 60);
            this.cmdSecCode1.TabIndex = 3;
            this.cmdSecCode1.TabStop = false;
            this.cmdSecCode1.UseVisualStyleBackColor = true;
            this.cmdSecCode1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode1_MouseDown);
            this.cmdSecCode1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cmdSecCode1_MouseUp);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(80, 60);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // dtpStart
            // 
            this.dtpStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStart.Location = new System.Drawing.Point(88, 14);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(121, 21);
            this.dtpStart.TabIndex = 0;
            this.dtpStart.Value = new System.DateTime(2014, 1, 1, 0, 0, 0, 0);
            this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
            // 
            // dtpEnd
            // 
            this.dtpEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEnd.Location = new System.Drawing.Point(224, 14);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(111, 21);
            this.dtpEnd.TabIndex = 1;
            this.dtpEnd.Value = new System.DateTime(2014, 1, 1, 0, 0, 0, 0);
            this.dtpEnd.ValueChanged += new System.EventHandler(this.dtpEnd_ValueChanged);
            // 
            // cmdFilter
            // 
            this.cmdFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdFilter.Location = new System.Drawing.Point(705, 15);
            this.cmdFilter.Name = "cmdFilter";
            this.cmdFilter.Size = new System.Drawing.Size(100, 47);
            this.cmdFilter.TabIndex = 6;
            this.cmdFilter.Text = "Filter Logs";
            this.cmdFilter.UseVisualStyleBackColor = true;
            this.cmdFilter.Click += new System.EventHandler(this.cmdFilter_Click);
            // 
            // lblCount
            // 
            this.lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(652, 91);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(47, 13);
            this.lblCount.TabIndex = 21;
            this.lblCount.Text = "Count: 0";
            // 
            // cboActivity
            // 
            this.cboActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboActivity.FormattingEnabled = true;
            this.cboActivity.Location = new System.Drawing.Point(88, 41);
            this.cboActivity.Name = "cboActivity";
            this.cboActivity.Size = new System.Drawing.Size(247, 21);
            this.cboActivity.TabIndex = 2;
            this.cboActivity.SelectedIndexChanged += new System.EventHandler(this.cboActivity_SelectedIndexChanged);
            // 
            // cboResidents
            // 
            this.cboResidents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResidents.FormattingEnabled = true;
            this.cboResidents.Location = new System.Drawing.Point(88, 67);
            this.cboResidents.Name = "cboResidents";
            this.cboResidents.Size = new System.Drawing.Size(247, 21);
            this.cboResidents.TabIndex = 3;
            this.cboResidents.SelectedIndexChanged += new System.EventHandler(this.cboResidents_SelectedIndexChanged);
            // 
            // cboEntries
            // 
            this.cboEntries.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboEntries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEntries.FormattingEnabled = true;
            this.cboEntries.Location = new System.Drawing.Point(452, 41);
            this.cboEntries.Name = "cboEntries";
            this.cboEntries.Size = new System.Drawing.Size(247, 21);
            this.cboEntries.TabIndex = 4;
            this.cboEntries.SelectedIndexChanged += new System.EventHandler(this.cboEntries_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "Date Range:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "Show:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "For Resident:";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(412, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Entry:";
            // 
            // txtFilter
            // 
            this.txtFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilter.Location = new System.Drawing.Point(452, 68);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(247, 20);
            this.txtFilter.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(412, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 13);
            this.label5.TabIndex = 30;
            this.label5.Text = "Text:";
            // 
            // oLstLogs
            // 
            this.oLstLogs.AllColumns.Add(this.olvColumn1);
            this.oLstLogs.AllColumns.Add(this.olvColumn2);
            this.oLstLogs.AllColumns.Add(this.olvColumn3);
            this.oLstLogs.AllColumns.Add(this.olvColumn4);
            this.oLstLogs.AllColumns.Add(this.olvColumn5);
            this.oLstLogs.AllColumns.Add(this.olvColumn6);
            this.oLstLogs.AlternateRowBackColor = System.Drawing.Color.AliceBlue;
            this.oLstLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oLstLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1,
            this.olvColumn2,
            this.olvColumn3,
            this.olvColumn4,
            this.olvColumn5,
            this.olvColumn6});
            this.oLstLogs.EmptyListMsg = "No Logs for selected filters.";
            this.oLstLogs.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oLstLogs.FullRowSelect = true;
            this.oLstLogs.GridLines = true;
            this.oLstLogs.Location = new System.Drawing.Point(12, 107);
            this.oLstLogs.MultiSelect = false;
            this.oLstLogs.Name = "oLstLogs";
            this.oLstLogs.RowHeight = 60;
            this.oLstLogs.ShowGroups = false;
            this.oLstLogs.Size = new System.Drawing.Size(687, 450);
            this.oLstLogs.SmallImageList = this.imageList1;
            this.oLstLogs.TabIndex = 31;
            this.oLstLogs.TabStop = false;
            this.oLstLogs.UseAlternatingBackColors = true;
            this.oLstLogs.UseCompatibleStateImageBehavior = false;
            this.oLstLogs.View = System.Windows.Forms.View.Details;
            this.oLstLogs.FormatRow += new System.EventHandler<BrightIdeasSoftware.FormatRowEventArgs>(this.oLstLogs_FormatRow);
            this.oLstLogs.SelectionChanged += new System.EventHandler(this.oLstLogs_SelectionChanged);
            // 
            // olvColumn1
            // 
            this.olvColumn1.CellPadding = null;
            this.olvColumn1.Text = "Photo";
            this.olvColumn1.Width = 82;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "action";
            this.olvColumn2.CellPadding = null;
            this.olvColumn2.Text = "Action";
            this.olvColumn2.Width = 120;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "data";
            this.olvColumn3.CellPadding = null;
            this.olvColumn3.Text = "Data";
            this.olvColumn3.Width = 120;
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "resident";
            this.olvColumn4.CellPadding = null;
            this.olvColumn4.Text = "Resident/Staff";
            this.olvColumn4.Width = 120;
            // 
            // olvColumn5
            // 
            this.olvColumn5.AspectName = "entryName";
            this.olvColumn5.CellPadding = null;
            this.olvColumn5.Text = "Entry";
            this.olvColumn5.Width = 120;
            // 
            // olvColumn6
            // 
            this.olvColumn6.AspectName = "aDateTime";
            this.olvColumn6.AspectToStringFormat = "{0:yyyy-MM-dd h:mm tt}";
            this.olvColumn6.CellPadding = null;
            this.olvColumn6.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColumn6.Text = "Date/Time";
            this.olvColumn6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColumn6.Width = 100;
            // 
            // picPhoto1
            // 
            this.picPhoto1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picPhoto1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picPhoto1.Location = new System.Drawing.Point(705, 71);
            this.picPhoto1.Name = "picPhoto1";
            this.picPhoto1.Size = new System.Drawing.Size(320, 240);
            this.picPhoto1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPhoto1.TabIndex = 32;
            this.picPhoto1.TabStop = false;
            this.picPhoto1.Visible = false;
            this.picPhoto1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPhoto1_MouseUp);
            // 
            // picPhoto2
            // 
            this.picPhoto2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picPhoto2.Location = new System.Drawing.Point(705, 317);
            this.picPhoto2.Name = "picPhoto2";
            this.picPhoto2.Size = new System.Drawing.Size(320, 240);
            this.picPhoto2.TabIndex = 33;
            this.picPhoto2.TabStop = false;
            this.picPhoto2.Visible = false;
            this.picPhoto2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPhoto2_MouseUp);
            // 
            // listViewPrinter1
            // 
            this.listViewPrinter1.CellFormat.CanWrap = true;
            this.listViewPrinter1.CellFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.listViewPrinter1.DocumentName = "AlphaEntry Logs";
            this.listViewPrinter1.FooterFormat.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Italic);
            this.listViewPrinter1.GroupHeaderFormat.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold);
            this.listViewPrinter1.HeaderFormat.Font = new System.Drawing.Font("Verdana", 24F);
            this.listViewPrinter1.ListHeaderFormat.CanWrap = true;
            this.listViewPrinter1.ListHeaderFormat.Font = new System.Drawing.Font("Verdana", 12F);
            this.listViewPrinter1.ListView = this.oLstLogs;
            // 
            // cmdPrint
            // 
            this.cmdPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPrint.Enabled = false;
            this.cmdPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPrint.Location = new System.Drawing.Point(815, 15);
            this.cmdPrint.Name = "cmdPrint";
            this.cmdPrint.Size = new System.Drawing.Size(100, 47);
            this.cmdPrint.TabIndex = 34;
            this.cmdPrint.Text = "Print";
            this.cmdPrint.UseVisualStyleBackColor = true;
            this.cmdPrint.Click += new System.EventHandler(this.cmdPrint_Click);
            // 
            // tmrLogs
            // 
            this.tmrLogs.Interval = 5000;
            this.tmrLogs.Tick += new System.EventHandler(this.tmrLogs_Tick);
            // 
            // cmsImage
            // 
            this.cmsImage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.cmsImage.Name = "cmsImage";
            this.cmsImage.Size = new System.Drawing.Size(153, 48);
            this.cmsImage.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmsImage_ItemClicked);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem1.Text = "Save As...";
            // 
            // frmMain
            // 
            this.AcceptButton = this.cmdFilter;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1037, 569);
            this.Controls.Add(this.cmdPrint);
            this.Controls.Add(this.picPhoto2);
            this.Controls.Add(this.picPhoto1);
            this.Controls.Add(this.oLstLogs);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cboEntries);
            this.Controls.Add(this.cboResidents);
            this.Controls.Add(this.cboActivity);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.cmdFilter);
            this.Controls.Add(this.dtpEnd);
            this.Controls.Add(this.dtpStart);
            this.Controls.Add(this.pnlSecCode);
            this.Controls.Add(this.cmdDatabase);
            this.Controls.Add(this.picLoading);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(976, 361);
            this.Name = "frmMain";
            this.Text = "AlphaEntry Log Viewer";
            this.Deactivate += new System.EventHandler(this.frmMain_Deactivate);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResizeEnd += new System.EventHandler(this.frmMain_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit();
            this.pnlSecCode.ResumeLayout(false);
            this.pnlSecCode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oLstLogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPhoto1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPhoto2)).EndInit();
            this.cmsImage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox picLoading;
        private System.Windows.Forms.Button cmdDatabase;
        private System.Windows.Forms.Panel pnlSecCode;
        private System.Windows.Forms.TextBox txtSecCode;
        private System.Windows.Forms.Button cmdSecCodeOK;
        private System.Windows.Forms.Button cmdSecCodeCancel;
        private System.Windows.Forms.Button cmdSecCode0;
        private System.Windows.Forms.Button cmdSecCode9;
        private System.Windows.Forms.Button cmdSecCode8;
        private System.Windows.Forms.Button cmdSecCode7;
        private System.Windows.Forms.Button cmdSecCode6;
        private System.Windows.Forms.Button cmdSecCode5;
        private System.Windows.Forms.Button cmdSecCode4;
        private System.Windows.Forms.Button cmdSecCode3;
        private System.Windows.Forms.Button cmdSecCode2;
        private System.Windows.Forms.Label lblSecCode;
        private System.Windows.Forms.Button cmdSecCode1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.Button cmdFilter;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.ComboBox cboActivity;
        private System.Windows.Forms.ComboBox cboResidents;
        private System.Windows.Forms.ComboBox cboEntries;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.Label label5;
        private BrightIdeasSoftware.ObjectListView oLstLogs;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        private BrightIdeasSoftware.OLVColumn olvColumn6;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private System.Windows.Forms.PictureBox picPhoto1;
        private System.Windows.Forms.PictureBox picPhoto2;
        private BrightIdeasSoftware.ListViewPrinter listViewPrinter1;
        private System.Windows.Forms.Button cmdPrint;
        private System.Windows.Forms.Timer tmrLogs;
        private System.Windows.Forms.ContextMenuStrip cmsImage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
    }
}
