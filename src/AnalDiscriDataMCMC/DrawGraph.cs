/*
 * Handles the graph window's buttons and provides helpers for plotting and summarising samples.
 * myLog, xpos and ypos turn values into finite numbers and pixel positions, qSort orders a sample
 * array in place, and calc_CI reads a median and a 95% interval off that sorted array. The PSE,
 * JND and PF buttons each call their calc method, Save writes the displayed picture to a file, and
 * Close ends the program.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using cmmn;

namespace AnalDiscriDataMCMC
{
	public partial class DrawGraph : System.Windows.Forms.Form
	{
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
            Close();
            // Application.Exit stops the whole application, not just this window.
            Application.Exit();
		}
        /// <summary>
        /// For non-positive input it returns -750 instead of the negative infinity or NaN that
        /// Math.Log would give, so later sums stay finite.
        /// </summary>
        private double myLog(double x)
        {
               double r;
               if (x<=0){
                 r=-750;
               }else
               {
                  r=Math.Log(x);
               }
               return r;
        }
     private int xpos(double x)
     {
        int r;
        // Maps a data x to a pixel column from origin x0 and scale xu, truncating toward zero;
        // e.g. x0 = 50, xu = 100, x = 0.3 gives 80.
        r=(int)(x0+x*xu);
        return r;
     }
     private int ypos(double y)
     {
         int r;
          // Subtracts because screen y grows downward, so larger values are drawn higher above y0.
          r=(int)(y0-y*yu);
          return r;
     }
     public unsafe void qSort(double *d, int Lb, int Ub)
    {
      int i;
      int j;
      double cen;
      double a;
      double b;
      // Sorts d[Lb..Ub] inclusive in ascending order by partitioning around the middle element's
      // value and recursing on both sides. A range of one element or none returns at once.
      if (Lb<Ub)
      {
        j=(Lb+Ub)/2;
        cen=d[j];
        i=Lb;
        j=Ub;
        while (true)
        {
           while(d[i]<cen) i=i+1;
           while(cen<d[j]) j=j-1;
           if (i<= j)
           {
             a=d[i];
             b=d[j];
         d[i]=b;
             d[j]=a;
             i=i+1;
             j=j-1;
           }
           if (i>j)break;
        }
        qSort(d,Lb,j);
        qSort(d,i,Ub);
      }//end if
      
    }//end qSort
    //#############################################################
   public unsafe void calc_CI(double *d, int NSimu, double *CIL, double *Med, double *CIR)//calculate CI
   {
    // d must already be sorted ascending, e.g. by qSort. The median is d[NSimu/2], the upper
    // middle element when NSimu is even.
    int i;
    int left2 = 0;
    int left1 = 0;
    int right2 = 0;
    int right1 = 0;
    double ans1;
    
    (*Med)=d[NSimu/2];
    ans1=d[NSimu-1]-d[0];
    // Looks for the narrowest window spanning 0.95·NSimu index positions. With NSimu = 100 it
    // compares d[95]-d[0] through d[99]-d[4], and the strict < keeps the leftmost window on ties.
    for (i=0; i<(int)(NSimu*0.05); i=i+1)
    {
        if ((d[(int)(0.95*NSimu)+i]-d[i])<ans1)
        {
               ans1=(d[(int)(0.95*NSimu)+i]-d[i]);
               right1=(int)(0.95*NSimu)+i;
               left1=i;
         }
    }
    ans1=d[NSimu-1]-d[0];
    // Checks the same windows from the right end, d[99]-d[5] down to d[95]-d[1] for NSimu = 100,
    // so ties keep the rightmost one. The bounds average the two results.
    for (i=0; i<(int)(NSimu*0.05); i=i+1)
    {
         if ((d[NSimu-1-i]-d[(int)(NSimu*0.05)-i])<ans1)
         {
                 ans1=(d[NSimu-1-i]-d[(int)(NSimu*0.05)-i]); 
                 right2=NSimu-1-i;
                 left2=(int)(NSimu*0.05)-i;
         }
     }
     (*CIL)=0.5*(d[left1]+d[left2]);
     (*CIR)=0.5*(d[right1]+d[right2]);
  }//end calc_CI
    private void buttonPSE_Click(object sender, System.EventArgs e)
    {
          calcPSE();
    }

    private void buttonJND_Click(object sender, System.EventArgs e)
    {
         calcJND();
    }

	private void buttonSave_Click(object sender, System.EventArgs e)
	{
          saveFileDialog1.Filter = "Bitmap (*.bmp)|*.bmp";
          saveFileDialog1.Title = "画像保存用ファイルの名前";
          if (saveFileDialog1.ShowDialog() == DialogResult.Cancel)
          {
              return;
          }
          // Saves the picture currently shown in pictureBox1 to the chosen path.
          pictureBox1.Image.Save(saveFileDialog1.FileName);
          MessageBox.Show(saveFileDialog1.FileName + " was saved.");

	}

    private void buttonPF_Click(object sender, System.EventArgs e)
    {
          calcPF();
    }
    }//end class
}
