using System;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
  public class AxisSoftLimits
  {
    public AxisSoftLimits(bool symmetric, double min, double max)
    {
      symmetric_ = symmetric;
      min_ = min;
      max_ = max;
    }

    public bool Symmetric { get { return symmetric_; } }

    // the following two methods return the *correct* value to use when in symmetric mode,
    // meaning that we were smart enough to figure out which part of the max/min pair from
    // the underlying network model was actually the one that's applicable, and then
    // return that one value

    public double Min
    {
      get
      {
        if ( symmetric_ )
        {
          // make sure that the negative / positive value of the soft limit is the one that
          // gets written out
          if ( Math.Sign( min_ ) > 0 ) {  return -min_; }
          return min_;
        }
        return min_;
      }
    }
    public double Max
    {
      get
      {
        if ( symmetric_ )
        {
          if ( Math.Sign( max_ ) < 0 ) { return -max_; }
          return max_;
        }
        return max_;
      }
    }

    private bool symmetric_;
    private double min_;
    private double max_;
  }
}
