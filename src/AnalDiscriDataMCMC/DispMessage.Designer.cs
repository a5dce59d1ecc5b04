using System;
using System.Drawing;
using System.Windows.Forms;
using AnalDiscriDataMCMC; 

namespace AnalDiscriDataMCMC
{
	public partial class DispMessage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		public DispMessage() : base()
		{

			//フォームが作成を呼び出します。
			InitializeComponent();

		}

		//フォームは、コンポーネント一覧をクリーンアップするために dispose をオーバーライドします。
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if ((components != null)) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Windows フォーム デザイナーで必要です。
		private System.ComponentModel.Container components;

		//メモ : 以下のプロシージャは Windows フォーム デザイナーで必要です。
		//Windows フォーム デザイナーを使用して変更できます。  
		//コード エディタを使って変更しないでください。
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			//label1
			//
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(128));
			this.label1.Location = new System.Drawing.Point(38, 51);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(46, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			//
			//DispMessage
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(438, 135);
			this.Controls.Add(this.label1);
			this.Name = "DispMessage";
			this.Text = "DispMessage";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        public void ShowMessage(string s)
        {
           label1.Text=s;
           this.Update();
           System.Windows.Forms.Application.DoEvents();
        }
	}
}
