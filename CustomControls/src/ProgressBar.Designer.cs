namespace CustomControls
{
    public partial class ProgressBar
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージャ リソースが破棄される場合 true、破棄されない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.trackBarRatio = new System.Windows.Forms.TrackBar();
            this.lblZoomRatio = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRatio)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBarRatio
            // 
            this.trackBarRatio.AutoSize = false;
            this.trackBarRatio.LargeChange = 10;
            this.trackBarRatio.Location = new System.Drawing.Point(40, 2);
            this.trackBarRatio.Margin = new System.Windows.Forms.Padding(0);
            this.trackBarRatio.Maximum = 250;
            this.trackBarRatio.Name = "trackBarRatio";
            this.trackBarRatio.Size = new System.Drawing.Size(170, 20);
            this.trackBarRatio.SmallChange = 10;
            this.trackBarRatio.TabIndex = 0;
            this.trackBarRatio.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRatio.Value = 100;
            this.trackBarRatio.ValueChanged += new System.EventHandler(this.trackBarRatio_ValueChanged);
            // 
            // lblZoomRatio
            // 
            this.lblZoomRatio.AutoSize = true;
            this.lblZoomRatio.Location = new System.Drawing.Point(3, 4);
            this.lblZoomRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblZoomRatio.Name = "lblZoomRatio";
            this.lblZoomRatio.Size = new System.Drawing.Size(29, 12);
            this.lblZoomRatio.TabIndex = 4;
            this.lblZoomRatio.Text = "100%";
            this.lblZoomRatio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.trackBarRatio);
            this.Controls.Add(this.lblZoomRatio);
            this.Name = "ProgressBar";
            this.Size = new System.Drawing.Size(215, 26);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRatio)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TrackBar trackBarRatio;
        private System.Windows.Forms.Label lblZoomRatio;
    }
}
