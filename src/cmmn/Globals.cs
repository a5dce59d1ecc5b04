using System;
using System.Runtime.InteropServices;
using MyRNKISS;

namespace cmmn
{
  internal static class Globals
  {
    public static int DataCount;// number of trials
    public static unsafe double *Stimuli;// stimulus intensity of each trial
    public static unsafe int *Responses;// 0/1 response of each trial

    // unmanaged memory of the given size; released with Free
    public static unsafe void *Alloc(uint bytes)
    {
      return (void*)Marshal.AllocHGlobal(new IntPtr((long)bytes));
    }
    public static unsafe void Free(void *p)
    {
      Marshal.FreeHGlobal((IntPtr)p);
    }
    public static double Log(double x)
    {
      return Math.Log(x);
    }
    public static double Exp(double x)
    {
      return Math.Exp(x);
    }
    public static double Sqr(double x)
    {
      return x*x;
    }
    // complementary error function, Chebyshev fit with fractional error below 1.2e-7,
    // so both tails stay above 0 until exp underflows
    private static double Erfc(double x)
    {
      double t;
      double z;
      double r;
      z=Math.Abs(x);
      t=1.0/(1.0+0.5*z);
      r=t*Math.Exp(-z*z-1.26551223+t*(1.00002368+t*(0.37409196+t*(0.09678418+
         t*(-0.18628806+t*(0.27886807+t*(-1.13520398+t*(1.48851587+
         t*(-0.82215223+t*0.17087277)))))))));
      if (x<0)
      {
        r=2.0-r;
      }
      return r;
    }
    // cumulative normal distribution with mean mu and standard deviation sgm
    public static double NormCdf(double x, double mu, double sgm)
    {
      return 0.5*Erfc(-(x-mu)/(sgm*Math.Sqrt(2.0)));
    }
    // fixed seeds, so the same data give the same chain run after run
    public static unsafe void SeedRand(myrn *rn)
    {
      rn->z=362436069;
      rn->w=521288629;
      rn->jsr=123456789;
      rn->jcong=380116160;
    }
    // uniform on (0,1) from one KISS step; never 0 or 1
    public static unsafe double UniRand(myrn *rn)
    {
      uint k;
      rn->z=36969*(rn->z&65535)+(rn->z>>16);
      rn->w=18000*(rn->w&65535)+(rn->w>>16);
      rn->jsr=rn->jsr^(rn->jsr<<17);
      rn->jsr=rn->jsr^(rn->jsr>>13);
      rn->jsr=rn->jsr^(rn->jsr<<5);
      rn->jcong=69069*rn->jcong+1234567;
      k=unchecked((((rn->z<<16)+rn->w)^rn->jcong)+rn->jsr);
      return (k+0.5)/4294967296.0;
    }
    // normal draw by the Box-Muller method
    public static unsafe double NormRand(myrn *rn, double mean, double sd)
    {
      double u1;
      double u2;
      u1=UniRand(rn);
      u2=UniRand(rn);
      return mean+sd*Math.Sqrt(-2.0*Math.Log(u1))*Math.Cos(2.0*Math.PI*u2);
    }
  }
}
