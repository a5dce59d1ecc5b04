/*
 * Estimates a smooth density from an array of samples by summing a kernel of width sd centred on
 * each sample. It stores the estimate at evenly spaced points from LB to UB in est_v. The sample
 * and output buffers belong to the caller and are not freed here, since both release methods are
 * empty.
 */
using System;
using System.Windows.Forms;
using AnalDiscriDataMCMC; 

namespace cmmn
{
  //distribution estimation
  internal class EstDistri:System.IDisposable
  {
    public unsafe double *samples;
    public int n;
    public double LB;
    public double UB;
    public unsafe double *est_v;
    public int NPoints;
    public double sd;
    public string myMsg;
    public unsafe EstDistri(double *vsamples, int vn, double *vest_v, int vNPoints, double vsd, double vLB, double vUB)
    {
      samples=vsamples;
      n=vn;
      est_v=vest_v;
      NPoints=vNPoints;
      sd=vsd;
      LB=vLB;
      UB=vUB;
    }
    
    ~EstDistri()
    {
      Dispose(false);
    }
    private void ReleaseOnDispose()
    {
    }
    private void ReleaseOnFinalize()
    {
    }
    public double kernelF(double x)
    {
       double r;
       r=Math.Exp(-0.5*Globals.Sqr(x/sd));
       return r;
    }
    public unsafe double est_distri(double x)
    {
      int i;
      double sm;
      sm=0;
      for(i=0; i<n; i=i+1)
      {
         sm=sm+kernelF(x-samples[i]);
      }
      // Dividing by n·√(2π)·sd turns the kernel sum into the average of normal densities, each
      // with standard deviation sd and centred on one sample.
      sm=sm/(n*Math.Sqrt(2*Math.PI)*sd);
      return sm;
    }
    public unsafe void do_calc()
    {
       DispMessage dmes = null;
       int k;

       dmes = new DispMessage();//実行中表示.
       dmes.Show();
       // k runs from 0 to NPoints inclusive, so est_v needs NPoints+1 entries. With LB 0, UB 1 and
       // NPoints 4, it evaluates 0, 0.25, 0.5, 0.75 and 1.
       for(k=0; k<=NPoints;k=k+1)
       {
          // NPoints below 10 shows every point, as a tenth of it rounds to zero.
          if(k % Math.Max(1,(int)(NPoints*0.1))==0)
          {
             dmes.ShowMessage(myMsg+" "+k.ToString()+"/"+NPoints.ToString());
          }
          est_v[k]=this.est_distri(LB+(UB-LB)*k/NPoints);
        }//end for (k)
        dmes.Close();
    }
    //########################################################################
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        ReleaseOnDispose();
      }
      else
      {
        ReleaseOnFinalize();
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
