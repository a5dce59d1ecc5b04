using System;

namespace MyRNKISS
{
  // state of Marsaglia's KISS generator: two multiply-with-carry halves (z, w),
  // a 3-shift register (jsr) and a linear congruential part (jcong); stepped by Globals.UniRand.
  public struct myrn
  {
    public uint z;
    public uint w;
    public uint jsr;
    public uint jcong;
  }
}
