namespace FaceDetectMain
{
    partial class Test
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelConfig = new System.Windows.Forms.Label();
            this.labelPicA = new System.Windows.Forms.Label();
            this.labelPicB = new System.Windows.Forms.Label();
            this.labelIdCardNo = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelMobile = new System.Windows.Forms.Label();
            this.textBoxConfig = new System.Windows.Forms.TextBox();
            this.textBoxPicA = new System.Windows.Forms.TextBox();
            this.textBoxPicB = new System.Windows.Forms.TextBox();
            this.textBoxIdCardNo = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxMobile = new System.Windows.Forms.TextBox();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonCompare = new System.Windows.Forms.Button();
            this.buttonPolice = new System.Windows.Forms.Button();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.buttonFindImg = new System.Windows.Forms.Button();
            this.buttonFindId = new System.Windows.Forms.Button();
            this.textBoxResult = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelConfig
            // 
            this.labelConfig.AutoSize = true;
            this.labelConfig.Location = new System.Drawing.Point(12, 18);
            this.labelConfig.Name = "labelConfig";
            this.labelConfig.TabIndex = 0;
            this.labelConfig.Text = "配置文件";
            // 
            // textBoxConfig
            // 
            this.textBoxConfig.Location = new System.Drawing.Point(90, 15);
            this.textBoxConfig.Name = "textBoxConfig";
            this.textBoxConfig.Size = new System.Drawing.Size(380, 21);
            this.textBoxConfig.TabIndex = 1;
            this.textBoxConfig.Text = "FaceConfig.xml";
            // 
            // labelPicA
            // 
            this.labelPicA.AutoSize = true;
            this.labelPicA.Location = new System.Drawing.Point(12, 48);
            this.labelPicA.Name = "labelPicA";
            this.labelPicA.TabIndex = 2;
            this.labelPicA.Text = "图片A";
            // 
            // textBoxPicA
            // 
            this.textBoxPicA.Location = new System.Drawing.Point(90, 45);
            this.textBoxPicA.Name = "textBoxPicA";
            this.textBoxPicA.Size = new System.Drawing.Size(380, 21);
            this.textBoxPicA.TabIndex = 3;
            // 
            // labelPicB
            // 
            this.labelPicB.AutoSize = true;
            this.labelPicB.Location = new System.Drawing.Point(12, 78);
            this.labelPicB.Name = "labelPicB";
            this.labelPicB.TabIndex = 4;
            this.labelPicB.Text = "图片B";
            // 
            // textBoxPicB
            // 
            this.textBoxPicB.Location = new System.Drawing.Point(90, 75);
            this.textBoxPicB.Name = "textBoxPicB";
            this.textBoxPicB.Size = new System.Drawing.Size(380, 21);
            this.textBoxPicB.TabIndex = 5;
            // 
            // labelIdCardNo
            // 
            this.labelIdCardNo.AutoSize = true;
            this.labelIdCardNo.Location = new System.Drawing.Point(12, 108);
            this.labelIdCardNo.Name = "labelIdCardNo";
            this.labelIdCardNo.TabIndex = 6;
            this.labelIdCardNo.Text = "身份证号";
            // 
            // textBoxIdCardNo
            // 
            this.textBoxIdCardNo.Location = new System.Drawing.Point(90, 105);
            this.textBoxIdCardNo.Name = "textBoxIdCardNo";
            this.textBoxIdCardNo.Size = new System.Drawing.Size(200, 21);
            this.textBoxIdCardNo.TabIndex = 7;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(12, 138);
            this.labelName.Name = "labelName";
            this.labelName.TabIndex = 8;
            this.labelName.Text = "姓名";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(90, 135);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(200, 21);
            this.textBoxName.TabIndex = 9;
            // 
            // labelMobile
            // 
            this.labelMobile.AutoSize = true;
            this.labelMobile.Location = new System.Drawing.Point(12, 168);
            this.labelMobile.Name = "labelMobile";
            this.labelMobile.TabIndex = 10;
            this.labelMobile.Text = "手机";
            // 
            // textBoxMobile
            // 
            this.textBoxMobile.Location = new System.Drawing.Point(90, 165);
            this.textBoxMobile.Name = "textBoxMobile";
            this.textBoxMobile.Size = new System.Drawing.Size(200, 21);
            this.textBoxMobile.TabIndex = 11;
            // 
            // buttonLoad
            // 
            this.buttonLoad.Location = new System.Drawing.Point(480, 12);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(86, 27);
            this.buttonLoad.TabIndex = 12;
            this.buttonLoad.Text = "加载配置";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // buttonCompare
            // 
            this.buttonCompare.Location = new System.Drawing.Point(12, 195);
            this.buttonCompare.Name = "buttonCompare";
            this.buttonCompare.Size = new System.Drawing.Size(86, 27);
            this.buttonCompare.TabIndex = 13;
            this.buttonCompare.Text = "图片比对";
            this.buttonCompare.UseVisualStyleBackColor = true;
            this.buttonCompare.Click += new System.EventHandler(this.buttonCompare_Click);
            // 
            // buttonPolice
            // 
            this.buttonPolice.Location = new System.Drawing.Point(104, 195);
            this.buttonPolice.Name = "buttonPolice";
            this.buttonPolice.Size = new System.Drawing.Size(86, 27);
            this.buttonPolice.TabIndex = 14;
            this.buttonPolice.Text = "人证核验";
            this.buttonPolice.UseVisualStyleBackColor = true;
            this.buttonPolice.Click += new System.EventHandler(this.buttonPolice_Click);
            // 
            // buttonUpload
            // 
            this.buttonUpload.Location = new System.Drawing.Point(196, 195);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(86, 27);
            this.buttonUpload.TabIndex = 15;
            this.buttonUpload.Text = "上传人脸";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // 
            // buttonFindImg
            // 
            this.buttonFindImg.Location = new System.Drawing.Point(288, 195);
            this.buttonFindImg.Name = "buttonFindImg";
            this.buttonFindImg.Size = new System.Drawing.Size(86, 27);
            this.buttonFindImg.TabIndex = 16;
            this.buttonFindImg.Text = "以图寻人";
            this.buttonFindImg.UseVisualStyleBackColor = true;
            this.buttonFindImg.Click += new System.EventHandler(this.buttonFindImg_Click);
            // 
            // buttonFindId
            // 
            this.buttonFindId.Location = new System.Drawing.Point(380, 195);
            this.buttonFindId.Name = "buttonFindId";
            this.buttonFindId.Size = new System.Drawing.Size(86, 27);
            this.buttonFindId.TabIndex = 17;
            this.buttonFindId.Text = "身份证查询";
            this.buttonFindId.UseVisualStyleBackColor = true;
            this.buttonFindId.Click += new System.EventHandler(this.buttonFindId_Click);
            // 
            // textBoxResult
            // 
            this.textBoxResult.Location = new System.Drawing.Point(12, 235);
            this.textBoxResult.Multiline = true;
            this.textBoxResult.Name = "textBoxResult";
            this.textBoxResult.ReadOnly = true;
            this.textBoxResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxResult.Size = new System.Drawing.Size(554, 200);
            this.textBoxResult.TabIndex = 18;
            // 
            // Test
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 450);
            this.Controls.Add(this.labelConfig);
            this.Controls.Add(this.labelPicA);
            this.Controls.Add(this.labelPicB);
            this.Controls.Add(this.labelIdCardNo);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelMobile);
            this.Controls.Add(this.textBoxConfig);
            this.Controls.Add(this.textBoxPicA);
            this.Controls.Add(this.textBoxPicB);
            this.Controls.Add(this.textBoxIdCardNo);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxMobile);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.buttonCompare);
            this.Controls.Add(this.buttonPolice);
            this.Controls.Add(this.buttonUpload);
            this.Controls.Add(this.buttonFindImg);
            this.Controls.Add(this.buttonFindId);
            this.Controls.Add(this.textBoxResult);
            this.Name = "Test";
            this.Text = "人脸识别测试";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelConfig;
        private System.Windows.Forms.Label labelPicA;
        private System.Windows.Forms.Label labelPicB;
        private System.Windows.Forms.Label labelIdCardNo;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelMobile;
        private System.Windows.Forms.TextBox textBoxConfig;
        private System.Windows.Forms.TextBox textBoxPicA;
        private System.Windows.Forms.TextBox textBoxPicB;
        private System.Windows.Forms.TextBox textBoxIdCardNo;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxMobile;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.Button buttonCompare;
        private System.Windows.Forms.Button buttonPolice;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Button buttonFindImg;
        private System.Windows.Forms.Button buttonFindId;
        private System.Windows.Forms.TextBox textBoxResult;
    }
}
