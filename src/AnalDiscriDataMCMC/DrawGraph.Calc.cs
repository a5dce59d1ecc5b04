/*
 * Fits a cumulative normal to the trial data held in Globals with an MCMC chain, then plots and
 * reports summaries of the samples. Calc must run first: it sets the report writer, the picture
 * geometry and the mc field that calcPSE, calcJND and calcPF read, and it fills the kernel width
 * box from the mu samples. calcPSE and calcJND both go through calcDistri, which sorts a scaled
 * copy of one chain, takes its median and 95% interval, estimates its density and plots it. calcPF
 * plots observed proportions against the curve at the median mu and sgm, and every summary is also
 * appended to the report.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MyRNKISS;
using cmmn;

namespace AnalDiscriDataMCMC
{
  public partial class DrawGraph : System.Windows.Forms.Form
  {
     private MCMC mc;// the fit, kept for the PSE, JND and PF buttons

     // MCMC fit of the data in Globals; the results are appended to the report
     public unsafe void Calc(System.IO.StreamWriter vfout)
     {
        // Reused: first the stimuli's mean and sd give the start values and proposal widths, then
        // the mu samples' sd gives the kernel width.
        double mean;
        double sd;

        // Kept so the button handlers later append to the same report.
        fout=vfout;
        pw=pictureBox1.Width;
        ph=pictureBox1.Height;
        // origin and unit lengths: values scaled to 0..1 fill the picture, with room for the
        // figures above and the range below
        x0=35;
        // Screen y grows downward, so the origin sits 35 pixels above the bottom edge.
        y0=ph-35;
        xu=pw-50;
        // The unit box tops out at y0-yu = 60 pixels, leaving room for the two text lines drawn at
        // y 5 and 22; for pw = 400 the x axis runs from 35 to 385.
        yu=ph-95;
        mc=new MCMC();
        mc.n=Globals.DataCount;
        mc.st=Globals.Stimuli;
        mc.resp=Globals.Responses;
        // The mu and sgm arrays hold NSimu+1 values, indices 0..NSimu, and every later pass reads
        // all of them.
        mc.NSimu=100000;
        meanSD(mc.st,mc.n,&mean,&sd);
        mc.start_mu=mean;
        mc.start_sgm=sd;
        // proposal widths about the posterior's spread
        mc.sgm_mu=3.0*sd/Math.Sqrt(mc.n);
        mc.sgm_sgm=3.0*sd/Math.Sqrt(mc.n);
        mc.rn=(myrn*)Globals.Alloc((uint)sizeof(myrn));
        Globals.SeedRand(mc.rn);
        // 8 bytes per double, so 100001 values take 800008 bytes.
        mc.mu=(double*)Globals.Alloc((uint)(mc.NSimu+1)*8u);
        mc.sgm=(double*)Globals.Alloc((uint)(mc.NSimu+1)*8u);
        mc.myMsg="MCMC ";
        mc.do_mcmc();
        fout.WriteLine();
        fout.WriteLine("MCMC: NSimu = "+mc.NSimu.ToString());
        fout.WriteLine("start mu = "+mc.start_mu.ToString()+", start sgm = "+mc.start_sgm.ToString());
        fout.WriteLine("proposal sd: mu = "+mc.sgm_mu.ToString()+", sgm = "+mc.sgm_sgm.ToString());
        // Acceptance counts over NSimu proposals; the tests expect rates between 0.2 and 0.6.
        fout.WriteLine("acceptance rate: mu = "+((double)mc.acpt_mu/mc.NSimu).ToString()+
                       ", sgm = "+((double)mc.acpt_sgm/mc.NSimu).ToString());
        fout.Flush();
        // default kernel width by Silverman's rule on the mu samples
        meanSD(mc.mu,mc.NSimu+1,&mean,&sd);
        // With sd = 2 and N = 100001, N^-0.2 is 0.1, so the box gets 0.212; G4 keeps four
        // significant digits, and calcDistri parses the box.
        textBoxKWidth.Text=(1.06*sd*Math.Pow(mc.NSimu+1,-0.2)).ToString("G4");
     }
     /// <summary>
     /// Two passes, mean first; divides by N, not N-1, so it gives the population sd. Both results
     /// return through pointers.
     /// </summary>
     private unsafe void meanSD(double *d, int N, double *mean, double *sd)
     {
        int i;
        (*mean)=0;
        for(i=0;i<N;i=i+1) (*mean)=(*mean)+d[i];
        (*mean)=(*mean)/N;
        (*sd)=0;
        for(i=0;i<N;i=i+1) (*sd)=(*sd)+Globals.Sqr(d[i]-(*mean));
        (*sd)=Math.Sqrt((*sd)/N);
     }
     // sorted copy of d[0..N-1], each times f; released with Globals.Free
     private unsafe double *sortedCopy(double *d, int N, double f)
     {
        int i;
        double *s;
        // The caller owns the N*8 bytes.
        s=(double*)Globals.Alloc((uint)N*8u);
        for(i=0;i<N;i=i+1) s[i]=f*d[i];
        // Sorted in place, with inclusive bounds.
        qSort(s,0,N-1);
        return s;
     }
     // a new pw x ph picture in pictureBox1 with the axes and the range LB..UB under them
     private Graphics newGraph(double LB, double UB)
     {
        Graphics g;
        // Each call installs a fresh bitmap, so the previous plot is replaced.
        pictureBox1.Image=new Bitmap(pw,ph);
        g=Graphics.FromImage(pictureBox1.Image);
        g.Clear(Color.White);
        g.DrawLine(Pens.Black,xpos(0),ypos(0),xpos(1),ypos(0));
        g.DrawLine(Pens.Black,xpos(0),ypos(0),xpos(0),ypos(1));
        // Offsets keep LB under the left end and UB ending near the right end.
        g.DrawString(LB.ToString("G4"),Font,Brushes.Black,xpos(0)-15,ypos(0)+5);
        g.DrawString(UB.ToString("G4"),Font,Brushes.Black,xpos(1)-30,ypos(0)+5);
        return g;
     }
     private unsafe void calcPSE()
     {
        // The mu samples, unscaled.
        calcDistri(mc.mu,1.0,"PSE");
     }
     // JND: the 75% point less the 50% point of the fitted cumulative normal
     private unsafe void calcJND()
     {
        // 0.6745 is the standard normal 75% quantile, so sgm 15 gives a JND sample of about 10.1.
        calcDistri(mc.sgm,0.6745,"JND");
     }
     // median, 95% interval and kernel density of the samples d times f
     private unsafe void calcDistri(double *d, double f, string name)
     {
        double kw;
        double CIL;
        double Med;
        double CIR;
        double mx;
        double *s;
        double *est_v;
        int N;
        int k;
        int NPoints;
        EstDistri ed;
        Graphics g;

        // NaN parses but fails kw>0. On refusal nothing is drawn or written, so the report stays
        // unchanged.
        if (!double.TryParse(textBoxKWidth.Text,out kw) || !(kw>0))
        {
           MessageBox.Show("k-width must be a number above 0.");
           return;
        }
        N=mc.NSimu+1;
        s=sortedCopy(d,N,f);
        calc_CI(s,N,&CIL,&Med,&CIR);
        NPoints=100;
        // NPoints+1 values, one for each end of the NPoints segments drawn below.
        est_v=(double*)Globals.Alloc((uint)(NPoints+1)*8u);
        ed=new EstDistri(s,N,est_v,NPoints,kw,s[0],s[N-1]);
        ed.myMsg=name;
        ed.do_calc();
        mx=0;
        // The curve is divided by its peak, so its top touches the unit height.
        for(k=0;k<=NPoints;k=k+1) if (est_v[k]>mx) mx=est_v[k];
        g=newGraph(s[0],s[N-1]);
        for(k=0;k<NPoints;k=k+1)
        {
           g.DrawLine(Pens.Blue,xpos((double)k/NPoints),ypos(est_v[k]/mx),
                      xpos((double)(k+1)/NPoints),ypos(est_v[k+1]/mx));
        }
        // the median and the interval's ends as vertical lines
        k=xpos((Med-s[0])/(s[N-1]-s[0]));
        g.DrawLine(Pens.Red,k,ypos(0),k,ypos(1));
        k=xpos((CIL-s[0])/(s[N-1]-s[0]));
        g.DrawLine(Pens.Green,k,ypos(0),k,ypos(1));
        k=xpos((CIR-s[0])/(s[N-1]-s[0]));
        g.DrawLine(Pens.Green,k,ypos(0),k,ypos(1));
        g.DrawString(name+" = "+Med.ToString("G5"),Font,Brushes.Black,5,5);
        g.DrawString("95%: "+CIL.ToString("G5")+" - "+CIR.ToString("G5"),Font,Brushes.Black,5,22);
        // Drawing is finished before Refresh shows the image.
        g.Dispose();
        pictureBox1.Refresh();
        // This last report line is what the tests split to read the interval.
        fout.WriteLine(name+": median = "+Med.ToString()+", 95% interval = "+CIL.ToString()+
                       " - "+CIR.ToString()+", k-width = "+kw.ToString());
        fout.Flush();
        ed.Dispose();
        Globals.Free(est_v);
        Globals.Free(s);
     }
     // observed proportions of 1-responses at each stimulus level, and the fitted curve
     private unsafe void calcPF()
     {
        double *s;
        double mmu;
        double msgm;
        double LB;
        double UB;
        double p;
        int i;
        int j;
        int n;
        int n1;
        Graphics g;

        s=sortedCopy(mc.mu,mc.NSimu+1,1.0);
        // The middle element of the sorted copy; for N = 100001, index 50000 is the exact median.
        mmu=s[(mc.NSimu+1)/2];
        Globals.Free(s);
        s=sortedCopy(mc.sgm,mc.NSimu+1,1.0);
        msgm=s[(mc.NSimu+1)/2];
        Globals.Free(s);
        // Sorting puts equal stimulus levels next to each other, and its ends give the plot range.
        s=sortedCopy(Globals.Stimuli,Globals.DataCount,1.0);
        LB=s[0];
        UB=s[Globals.DataCount-1];
        g=newGraph(LB,UB);
        fout.WriteLine("PF: stimulus, trials, proportion of 1");
        for(i=0;i<Globals.DataCount;i=i+1)
        {
           // Only the first of each run of equal values is handled, so each level is counted once.
           if (i==0 || s[i]!=s[i-1])
           {
              n=0;
              n1=0;
              // Counts over the unsorted data, so n is at least 1; 10 trials at 100 with six
              // 1-responses give p = 0.6.
              for(j=0;j<Globals.DataCount;j=j+1)
              {
                 if (Globals.Stimuli[j]==s[i])
                 {
                    n=n+1;
                    if (Globals.Responses[j]==1) n1=n1+1;
                 }
              }
              p=(double)n1/n;
              g.FillEllipse(Brushes.Black,xpos((s[i]-LB)/(UB-LB))-3,ypos(p)-3,6,6);
              // Columns are right-aligned to seven characters; 0.### prints 1 as "1" and 0.1 as
              // "0.1".
              fout.WriteLine(s[i].ToString().PadLeft(7)+n.ToString().PadLeft(7)+p.ToString("0.###").PadLeft(7));
           }
        }
        for(i=0;i<100;i=i+1)
        {
           // 100 segments across LB..UB, scaled by x/100.
           g.DrawLine(Pens.Blue,xpos(i/100.0),ypos(Globals.NormCdf(LB+(UB-LB)*i/100.0,mmu,msgm)),
                      xpos((i+1)/100.0),ypos(Globals.NormCdf(LB+(UB-LB)*(i+1)/100.0,mmu,msgm)));
        }
        g.DrawString("mu = "+mmu.ToString("G5")+", sgm = "+msgm.ToString("G5"),Font,Brushes.Black,5,5);
        g.Dispose();
        pictureBox1.Refresh();
        fout.WriteLine("PF: median mu = "+mmu.ToString()+", median sgm = "+msgm.ToString());
        fout.Flush();
        // Freed only now because the loop above reads the sorted stimuli.
        Globals.Free(s);
     }
  }
}
