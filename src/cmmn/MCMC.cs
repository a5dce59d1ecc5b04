/*
 * Draws posterior samples of mu and sgm for a cumulative-normal response model with a random-walk
 * Metropolis sampler that updates mu, then sgm, at each step. Before do_mcmc the caller sets n,
 * st, resp, the start values, the proposal widths sgm_mu and sgm_sgm, NSimu, rn and the mu and sgm
 * buffers. mu, sgm and rn are freed on Dispose or finalization; st and resp are not.
 */
using System;
using System.Windows.Forms;
using MyRNKISS;
using AnalDiscriDataMCMC; 

namespace cmmn
{
  internal partial class MCMC:System.IDisposable
  {
    public unsafe myrn *rn;
    public int id;
    public string myMsg;
    public int n;// number of samples
    public unsafe double *st;// stimulus intensity
    public unsafe int *resp;//response
    public double start_mu;
    public double start_sgm;
    public unsafe double *mu;// mu_mu
    public unsafe double *sgm;// mu_sgm
    public double sgm_mu;
    public double sgm_sgm;
    public int acpt_mu;
    public int acpt_sgm;
    public int NSimu;
    public MCMC()
    {
      myMsg="";
    }
    ~MCMC()
    {
      Dispose(false);
    }
    private void ReleaseOnDispose()
    {
      clear_me();
    }
    private void ReleaseOnFinalize()
    {
       clear_me();
    }
    public unsafe double LogL(double mu, double sgm)
    {
       int i;
       double sm;

       sm=0;
       for(i=0;i<n;i=i+1)
       {

          // A response of 1 adds the log of NormCdf at the stimulus; any other value adds the log
          // of its complement.
          if (resp[i]==1) 
          {
             sm=sm+Globals.Log(Globals.NormCdf(st[i],mu,sgm));
          }else
          {
             sm=sm+Globals.Log(1.0-Globals.NormCdf(st[i],mu,sgm));
          }
       }
        return sm;
    }
    public unsafe void do_mcmc()
    {
       int i;
       double tmu;
       double LogA;
       double LogB;
       DispMessage dmes = null;

       dmes = new DispMessage();//実行中表示.
       dmes.Show();
       // mu and sgm must hold NSimu+1 entries, because step i writes index i+1.
       mu[0]=start_mu;
       sgm[0]=start_sgm;

          //simulation
        acpt_sgm=0;
        acpt_mu=0;
        for(i=0; i< NSimu; i=i+1)
        {
           if(i % 10000==0)
           {
              dmes.ShowMessage(myMsg+i.ToString()+"/"+NSimu.ToString());
           }
           tmu=Globals.NormRand(rn,mu[i],sgm_mu);
           LogA=LogL(tmu,sgm[i]);
           LogB=LogL(mu[i],sgm[i]);
           // The proposal is symmetric, so accepting when the uniform draw is below exp(LogA-LogB)
           // is the Metropolis rule with a flat prior. A proposal with higher likelihood gives a
           // ratio above 1 and is always accepted.
           if (Globals.UniRand(rn)<Globals.Exp(LogA-LogB))
           {
             mu[i+1]=tmu;
             // acpt_mu and acpt_sgm count acceptances, so the acceptance rate is the count divided
             // by NSimu.
             acpt_mu=acpt_mu+1;
           }else
           {
              mu[i+1]=mu[i];
           }
           //sgm
           tmu=Globals.NormRand(rn,sgm[i],sgm_sgm);
           if (tmu>0)
           {
             LogA=LogL(mu[i+1],tmu);
             LogB=LogL(mu[i+1],sgm[i]);
             LogA=Globals.Exp(LogA-LogB);
           }else
           {
             // -1 rejects a non-positive spread proposal for any uniform draw of zero or more, and
             // skips the likelihood call.
             LogA=-1;
           }
           if (Globals.UniRand(rn)<LogA)
           {
             sgm[i+1]=tmu;
             acpt_sgm=acpt_sgm+1;
           }else
           {
              sgm[i+1]=sgm[i];
           }
        }//end for (i<NSimu)
        dmes.Close();
    }//end do_mcmc
    // frees mu, sgm and rn once; st and resp point into Globals and stay
    private unsafe void clear_me()
    {
      if (mu!=null) { Globals.Free(mu); mu=null; }
      if (sgm!=null) { Globals.Free(sgm); sgm=null; }
      if (rn!=null) { Globals.Free(rn); rn=null; }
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
