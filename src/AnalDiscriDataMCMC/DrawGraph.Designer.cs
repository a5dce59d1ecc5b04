using System;
using System.Drawing;
using System.Windows.Forms;

namespace AnalDiscriDataMCMC
{
	public partial class DrawGraph : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonPSE;
		private System.Windows.Forms.Button buttonJND;
               private System.Windows.Forms.Button buttonPF;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.PictureBox pictureBox1;
          private System.Windows.Forms.Label label5;
          private System.Windows.Forms.TextBox textBoxKWidth;
          private System.Windows.Forms.SaveFileDialog saveFileDialog1;
          public System.IO.StreamWriter fout;
          public int pw ;
          public int ph ;
          int x0 ;
          int y0 ;
          int xu ;
          int yu ;

		public DrawGraph() : base()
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
			this.buttonPSE = new System.Windows.Forms.Button();
			this.buttonJND = new System.Windows.Forms.Button();
               this.buttonPF = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
               this.label5 = new System.Windows.Forms.Label();
               this.textBoxKWidth = new System.Windows.Forms.TextBox();
               this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
			this.SuspendLayout();
			//
			//buttonPSE
			//
			this.buttonPSE.Location = new System.Drawing.Point(0, 12);
			this.buttonPSE.Name = "buttonPSE";
			this.buttonPSE.Size = new System.Drawing.Size(75, 23);
			this.buttonPSE.TabIndex = 8;
			this.buttonPSE.Text = "PSE";
			this.buttonPSE.UseVisualStyleBackColor = true;
			this.buttonPSE.Click += new System.EventHandler(this.buttonPSE_Click);
			//
			//buttonJND
			//
			this.buttonJND.Location = new System.Drawing.Point(1, 56);
			this.buttonJND.Name = "buttonJND";
			this.buttonJND.Size = new System.Drawing.Size(75, 23);
			this.buttonJND.TabIndex = 9;
			this.buttonJND.Text = "JND";
			this.buttonJND.UseVisualStyleBackColor = true;
			this.buttonJND.Click += new System.EventHandler(this.buttonJND_Click);
               //
               //buttonPF
               //
               this.buttonPF.Location = new System.Drawing.Point(0, 167);
               this.buttonPF.Name = "buttonPF";
               this.buttonPF.Size = new System.Drawing.Size(75, 23);
               this.buttonPF.TabIndex = 10;
               this.buttonPF.Text = "PF";
               this.buttonPF.UseVisualStyleBackColor = true;
               this.buttonPF.Click += new System.EventHandler(this.buttonPF_Click);
			//
			//buttonSave
			//
			this.buttonSave.Location = new System.Drawing.Point(1, 248);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 11;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			//
			//buttonClose
			//
			this.buttonClose.Location = new System.Drawing.Point(0, 320);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 12;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			//
			//pictureBox1
			//
			this.pictureBox1.Location = new System.Drawing.Point(158, 65);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(219, 299);
			this.pictureBox1.TabIndex = 13;
			this.pictureBox1.TabStop = false;
               //
               //label5
               //
               this.label5.AutoSize = true;
               this.label5.Location = new System.Drawing.Point(2, 127);
               this.label5.Name = "label5";
               this.label5.Size = new System.Drawing.Size(58, 12);
               this.label5.TabIndex = 14;
               this.label5.Text = "k-width = ";
               //
               //textBoxKWidth
               //
               this.textBoxKWidth.Location = new System.Drawing.Point(4, 142);
               this.textBoxKWidth.Name = "textBoxKWidth";
               this.textBoxKWidth.Size = new System.Drawing.Size(71, 19);
               this.textBoxKWidth.TabIndex = 15;
               //
			//DrawGraph
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(460, 465);
               this.Controls.Add(this.textBoxKWidth);
               this.Controls.Add(this.label5);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonSave);
               this.Controls.Add(this.buttonPF);
			this.Controls.Add(this.buttonJND);
			this.Controls.Add(this.buttonPSE);
			this.Name = "DrawGraph";
			this.Text = "DrawGraph";
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
			this.ResumeLayout(false);
               this.PerformLayout();
		}
	}
}
