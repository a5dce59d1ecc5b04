/*
 * Lets the user pick a text data file and an output file, loads stimulus–response rows into the
 * shared Globals buffers, echoes them to the output file and opens a DrawGraph window to analyse
 * them. The input is read twice: the first pass counts data lines so the buffers can be sized, and
 * the second pass parses them. The output writer stays open after GO and is passed to the graph
 * window. It is closed only when this form closes.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using cmmn;

namespace AnalDiscriDataMCMC
{
	public class Form1 : System.Windows.Forms.Form
	{
    private System.Windows.Forms.Button buttonGO;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    private System.ComponentModel.Container components = null;
    private System.IO.StreamReader fin;
    private System.IO.StreamWriter fout;
    private DrawGraph cf;

		public Form1()
		{
			//
			// Windows フォーム デザイナ サポートに必要
			//
			InitializeComponent();

		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
             if (components != null) 
				{
					components.Dispose();
				}
			}
          base.Dispose( disposing );
        }


        #region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
             this.buttonGO = new System.Windows.Forms.Button();
             this.buttonClose = new System.Windows.Forms.Button();
             this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
             this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
             this.SuspendLayout();
             // 
             // buttonGO
             // 
             this.buttonGO.Location = new System.Drawing.Point(52, 102);
             this.buttonGO.Name = "buttonGO";
             this.buttonGO.Size = new System.Drawing.Size(75, 23);
             this.buttonGO.TabIndex = 0;
             this.buttonGO.Text = "GO";
             this.buttonGO.UseVisualStyleBackColor = true;
             this.buttonGO.Click += new System.EventHandler(this.buttonGO_Click);
             // 
             // buttonClose
             // 
             this.buttonClose.Location = new System.Drawing.Point(169, 102);
             this.buttonClose.Name = "buttonClose";
             this.buttonClose.Size = new System.Drawing.Size(75, 23);
             this.buttonClose.TabIndex = 1;
             this.buttonClose.Text = "Close";
             this.buttonClose.UseVisualStyleBackColor = true;
             this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
             // 
             // openFileDialog1
             // 
             this.openFileDialog1.FileName = "openFileDialog1";
             // 
             // Form1
             // 
             this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
             this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
             this.ClientSize = new System.Drawing.Size(284, 263);
             this.Controls.Add(this.buttonClose);
             this.Controls.Add(this.buttonGO);
             this.Name = "Form1";
             this.Text = "Taro Example, 2010.4";
             this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
             this.ResumeLayout(false);

		}
		#endregion

  //########################################################################
    //get string at (pos+1)-th position
  private string SeekStr(string str, int pos)
  {
           char[]  delimiter = null;
           int i, cnt;
           string[] a = null;
           string s = null;

           s = "";
           delimiter = new char[5];
           delimiter[0] = ' ';
           delimiter[1] = '\x9';
           delimiter[2] = ',';
           delimiter[3] = '\u3000';
           delimiter[4] = '/';
           // Consecutive delimiters produce empty strings, which the loop skips without counting.
           // For example, "a,, 1.5\t1" splits into a, "", "", 1.5, 1, so pos 1 returns "1.5". If
           // there are fewer than pos+1 non-empty tokens, "" is returned.
           a = str.Split(delimiter);
           int size = a.Length;
           cnt = -1;
           i = 0;
           do
           {
              if (a[i].Length> 0)
              {
                  cnt = cnt + 1;
              }
              i = i + 1;
           } while (cnt!=pos && i<size);
           if (cnt==pos)
           {
                   s=a[i-1];
           }
           return s;
   }//end seekstr
    //#############################################################
        private void buttonClose_Click(object sender, System.EventArgs e)
		{
            Close();
		}

    private unsafe void buttonGO_Click(object sender, System.EventArgs e)
    {
        int i;
        int j;
        bool searching;
        string s1;
        string[] a = null;

        string s = null;

        // Cancelling either dialog turns GO back on. After a run, neither GO nor Close is turned
        // back on here, so one file is analysed per session.
        buttonGO.Enabled = false;
        openFileDialog1.Filter = "Text File (*.txt)|*.txt";
        if (openFileDialog1.ShowDialog() == DialogResult.Cancel)
        {
            buttonGO.Enabled = true;
            return;
        }
        saveFileDialog1.Filter = "Text File (*.txt)|*.txt";
        if (saveFileDialog1.ShowDialog() == DialogResult.Cancel)
        {
            buttonGO.Enabled = true;
            return;
        }
        buttonClose.Enabled = false;
        // Both files use Shift-JIS encoding.
        fin = new StreamReader(openFileDialog1.FileName, System.Text.Encoding.GetEncoding("shift-jis"));
        fout = new StreamWriter(saveFileDialog1.FileName, false, System.Text.Encoding.GetEncoding("shift-jis"));
        //######### read data file
        searching = true;
        // Skips header lines up to the first line that starts with '/'; the data block runs until
        // the next such line. ReadLine returns null at end of file, so the input must contain both
        // marker lines.
        do { s = fin.ReadLine(); if (s.Length> 0 && s[0]== '/') searching = false; }while (searching);
             Globals.DataCount=0;
             searching = true;
        // Empty lines inside the data block are skipped, here and in the second pass.
        do { s = fin.ReadLine(); if (s.Length== 0) continue; if (s[0]== '/') searching = false;
                                else Globals.DataCount = Globals.DataCount + 1; }while (searching);fin.Close();
           // 536870911 is the largest count whose byte size, DataCount·8, still fits in a uint.
           // Larger counts request uint.MaxValue bytes instead. The 1073741823 check below does
           // the same for 4-byte ints.
           if ((uint)Globals.DataCount<=536870911u){
              Globals.Stimuli=(double*)Globals.Alloc((uint)Globals.DataCount*8u);
            }else{Globals.Stimuli=(double*)Globals.Alloc(uint.MaxValue);}
           if ((uint)Globals.DataCount<=1073741823u){
              Globals.Responses=(int*)Globals.Alloc((uint)Globals.DataCount*4u);
            }else{Globals.Responses=(int*)Globals.Alloc(uint.MaxValue);}
             a = new string[Globals.DataCount];
             // The file is reopened so the second pass starts again from the top. It skips to the
             // same marker and reads exactly DataCount non-empty lines, the number counted in the
             // first pass.
             fin = new StreamReader(openFileDialog1.FileName, System.Text.Encoding.GetEncoding("shift-jis"));
             searching = true;
        do { s = fin.ReadLine(); if (s.Length> 0 && s[0]== '/') searching = false; }while (searching);
             for (i = 0; i < Globals.DataCount; i = i + 1)
             {
                    do { s=fin.ReadLine(); } while (s.Length== 0);
                    // Token 0 is a label, used only for the echo below. Token 1 is the stimulus,
                    // parsed with the current culture's number format, and token 2 is the integer
                    // response.
                    a[i] = SeekStr(s,0);
                    Globals.Stimuli[i] = double.Parse(SeekStr(s,1));
                    Globals.Responses[i] = int.Parse(SeekStr(s,2));
             }//end for i
             fin.Close();
             fout.WriteLine("Data file = " + openFileDialog1.FileName);
             fout.WriteLine();
             fout.WriteLine("Data...");
             for (i = 0; i < Globals.DataCount; i = i + 1)
             {
                 j=Globals.Responses[i];
                 s1=Globals.Stimuli[i].ToString();
                 // Each of the three columns is right-aligned to width 7.
                 fout.WriteLine(a[i].PadLeft(7)+s1.PadLeft(7)+j.ToString().PadLeft(7));
              }//end for i
             cf = new DrawGraph();
             cf.Show();
             // Calc receives the writer while it is still open, so fout is not closed here.
             cf.Calc(fout);
     }//end buttonGO_Click
    /// <summary>
    /// fin was already closed after the second pass. fout is closed, and the saved message shown,
    /// only if GO got past both dialogs.
    /// </summary>
    private void Form1_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
          {
               if (fin != null)
               {
                   fin.Close();
               }
               if (fout != null)
               {
                   fout.Close();
                   MessageBox.Show(saveFileDialog1.FileName+" was saved.");
             }//end if
    }//end Form1_FormClosed
	}//end Form
}
