/*
 * Wraps a native DFTI descriptor handle that configures and runs FFTs of a given precision, domain
 * and shape. ConfigureFFTManager creates the handle, sets packed CCS output and commits it, then
 * the property setters and placement and scale methods change one native setting each and commit
 * again. Precision, domain, dimension and lengths are also kept in managed fields, because the
 * handle itself is not serialized. OnSerializing captures the placement and scales, and
 * OnDeserialized uses them to rebuild and recommit an equivalent descriptor. Dispose or the
 * finalizer frees the handle at most once.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

using CenterSpace.NMath.Core;
using App.LinearAlgebra;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// FFT manager based on DFTI Intel MKL library.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [Serializable()]
  public sealed class FFTManager : IFFTManager, ICloneable, IDisposable
  {
    /// <summary>
    /// Native DFTI descriptor handle. It is IntPtr.Zero until ConfigureFFTManager or OnDeserialized
    /// creates it. A pointer means nothing in another process, so it is excluded from serialization
    /// and rebuilt from the managed fields below.
    /// </summary>
    [NonSerialized()]
    IntPtr desc_;

    /// <summary>
    /// Managed copy of the configuration. OnDeserialized needs it to recreate the descriptor, and
    /// ErrorCheck reports it in exceptions.
    /// </summary>
    FFTPrecision precision_;
    FFTDomain domain_;
    int dimension_;
    int[] lengths_;

    /// <summary>
    /// This field and the two scale fields are written only by OnSerializing and read only by
    /// OnDeserialized. At other times the native descriptor holds the live placement and scales,
    /// and these fields may be stale.
    /// </summary>
    bool inPLace_;

    double forwardScale_;
    double backwardScale_;

    /// <summary>
    /// Leaves the descriptor unset. Call ConfigureFFTManager before any getter, setter or transform
    /// that touches the native handle.
    /// </summary>
    public FFTManager()
    {
    }

    [System.Runtime.Serialization.OnDeserialized]
    public void OnDeserialized( System.Runtime.Serialization.StreamingContext cxt )
    {
      // Recreates the descriptor from the serialized precision, domain, dimension and lengths. The
      // branches match ConfigureFFTManager: a 1-D transform passes its single length by value, and
      // higher dimensions pass a pointer to the lengths array.
      if (dimension_ == 1)
      {
        if (domain_ == FFTDomain.Complex)
        {
          if (precision_ == FFTPrecision.Double)
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err = DftiNative.CreateDescriptor(ref desc_,
                                                  ConfigValue.DFTI_DOUBLE,
                                                  ConfigValue.DFTI_COMPLEX,
                                                  dimension_,
                                                  lengths_[0]);
          }
          else
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err = DftiNative.CreateDescriptor(ref desc_,
                                                  ConfigValue.DFTI_SINGLE,
                                                  ConfigValue.DFTI_COMPLEX,
                                                  dimension_,
                                                  lengths_[0]);
          }
        }
        else
        {
          if (precision_ == FFTPrecision.Double)
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err = DftiNative.CreateDescriptor(ref desc_,
                                                  ConfigValue.DFTI_DOUBLE,
                                                  ConfigValue.DFTI_REAL,
                                                  dimension_,
                                                  lengths_[0]);
          }
          else
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err = DftiNative.CreateDescriptor(ref desc_,
                                                  ConfigValue.DFTI_SINGLE,
                                                  ConfigValue.DFTI_REAL,
                                                  dimension_,
                                                  lengths_[0]);
          }
        }
      }
      else
      {
        // The native call reads the lengths through a raw pointer, so the array is pinned for the
        // duration of the call and the GC cannot move it. This branch runs only when dimension_ is
        // not 1, so for a saved multi-dimensional configuration lengths_ holds at least two
        // entries.
        unsafe
        {
          fixed (int* lPtr = &lengths_[0])
          {
            if (domain_ == FFTDomain.Complex)
            {
              if (precision_ == FFTPrecision.Double)
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err = DftiNative.CreateDescriptor(ref desc_,
                                                      ConfigValue.DFTI_DOUBLE,
                                                      ConfigValue.DFTI_COMPLEX,
                                                      dimension_,
                                                      lPtr);
              }
              else
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err = DftiNative.CreateDescriptor(ref desc_,
                                                      ConfigValue.DFTI_SINGLE,
                                                      ConfigValue.DFTI_COMPLEX,
                                                      dimension_,
                                                      lPtr);
              }
            }
            else
            {
              if (precision_ == FFTPrecision.Double)
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err = DftiNative.CreateDescriptor(ref desc_,
                                                      ConfigValue.DFTI_DOUBLE,
                                                      ConfigValue.DFTI_REAL,
                                                      dimension_,
                                                      lPtr);
              }
              else
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err = DftiNative.CreateDescriptor(ref desc_,
                                                      ConfigValue.DFTI_SINGLE,
                                                      ConfigValue.DFTI_REAL,
                                                      dimension_,
                                                      lPtr);
              }
            }
          }
        }
      }

      // Packed CCS output is set first, as in ConfigureFFTManager. Each later setter commits the
      // descriptor, so the format is already present when those commits run.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiSetValue");
      }

      // No error checking because this will always be supported.
      int setErr =
       DftiNative.SetValue(desc_,
                           ConfigKey.DFTI_PACKED_FORMAT,
                           ConfigValue.DFTI_CCS_FORMAT);

      // Restores the placement captured by OnSerializing. Without this the rebuilt descriptor
      // would keep the native default placement.
      if (inPLace_)
      {
        SetInPlace();
      }
      else
      {
        SetOutOfPlace();
      }

      // Scales are reapplied after placement. Each setter commits on its own, and the final commit
      // below is the only one whose status is checked.
      SetForwardScale(forwardScale_);
      SetBackwardScale(backwardScale_);

      // Commit the new configuration
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      long handleErr = DftiNative.CommitDescriptor(desc_);
      ErrorCheck(handleErr);
    }

    /// <summary>
    /// This manager holds no separate device buffer, so the pointer is always zero.
    /// </summary>
    public IntPtr DeviceDataPointer
    {
      get { return IntPtr.Zero; }
    }

    /// <summary>
    /// Exposes the raw handle so transform code can pass it to the native compute calls. The handle
    /// stays owned by this manager and is freed by Dispose.
    /// </summary>
    public IntPtr DescriptorHandle
    {
      get { return desc_; }
    }

    /// <summary>
    /// Returns a fresh, unconfigured manager. The caller must configure it before use.
    /// </summary>
    public IFFTManager GetInstance()
    {
      return new FFTManager();
    }

    /// <summary>
    /// Clones the FFTManager
    /// </summary>
    /// <returns>A copy of this FFTManager</returns>
    public Object Clone()
    {
      // The clone starts with a zero handle. CopyDescriptor fills man.desc_ with a separate native
      // copy, so disposing either manager does not free the other's handle.
      FFTManager man = new FFTManager();

      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCopyDescriptor");
      }

      // Copy the descriptor.
      int handleErr = DftiNative.CopyDescriptor(desc_, ref man.desc_);

      // Make sure the instance config is commited.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      // Commits the copied descriptor, and ErrorCheck turns a failed commit into an
      // FFTKernelException. Note that ErrorCheck runs on this manager, so the exception reports
      // this manager's configuration.
      long err = DftiNative.CommitDescriptor(man.desc_);
      ErrorCheck(err);

      // Copy the management data.
      man.precision_ = precision_;
      // CopyDescriptor only duplicates native state, so the managed fields must be copied by hand
      // for the clone's Precision, Domain, Dimension and Length properties to match.
      man.domain_ = domain_;
      man.dimension_ = dimension_;
      // A new array is allocated so the clone does not share lengths_ with the source.
      man.lengths_ = new int[lengths_.Length];
      System.Array.Copy(lengths_, man.lengths_, lengths_.Length);

      return man;
    }

    /// <summary>
    /// Configure the FFT Manager.
    /// </summary>
    /// <param name="precision">The precisionm see <see cref="CenterSpace.NMath.Core.FFTPrecision">FFTPrecision</see></param>
    /// <param name="domain">The domain, see <see cref="CenterSpace.NMath.Core.FFTDomain">FFTDomain</see></param>
    /// <param name="length">Lengths of the dimensions</param>
    /// <param name="dimension">Number of dimensions.</param>
    /// <param name="signalCount">Number of signals to compute</param>
    /// <param name="signalDist">Distance between the signals in the output arrays.</param>
    public void ConfigureFFTManager( FFTPrecision precision,
                                     FFTDomain domain,
                                     int[] length,
                                     int dimension,
                                     int signalCount,
                                     int signalDist )
    {
      // Descriptor creation and commit are delegated to the four-argument overload.
      ConfigureFFTManager( precision, domain, length, dimension );
    }

    /// <summary>
    /// Configure the FFT Manager.
    /// </summary>
    /// <param name="precision">Precision, see <see cref="CenterSpace.NMath.Core.FFTPrecision">FFTPrecision</see> </param>
    /// <param name="domain">Domain, see <see cref="CenterSpace.NMath.Core.FFTDomain">FFTDomain</see></param>
    /// <param name="length">Lengths of the dimensions</param>
    /// <param name="dimension">The number of dimenstions</param>
    public void ConfigureFFTManager( FFTPrecision precision,
                                     FFTDomain domain,
                                     int[] length,
                                     int dimension )
    {
      // Copies the first `dimension` entries of `length`, so `length` must have at least that many
      // or indexing throws. Example: length {8, 4, 2} with dimension 2 gives lengths_ = {8, 4}, an
      // 8 x 4 transform.
      lengths_ = new int[dimension];
      for (int i = 0; i < dimension; i++)
      {
        lengths_[i] = length[i];
      }

      // DFTI takes a plain integer length for one dimension and an array of lengths otherwise,
      // which is why the 1-D case is split out. Each branch then picks single or double precision
      // and a complex or real domain.
      if (dimension == 1)
      {
        if (domain == FFTDomain.Complex)
        {
          if (precision == FFTPrecision.Double)
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err1 = DftiNative.CreateDescriptor(ref desc_,
                                                   ConfigValue.DFTI_DOUBLE,
                                                   ConfigValue.DFTI_COMPLEX,
                                                   dimension,
                                                   lengths_[0]);
          }
          else
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err2 = DftiNative.CreateDescriptor(ref desc_,
                                                   ConfigValue.DFTI_SINGLE,
                                                   ConfigValue.DFTI_COMPLEX,
                                                   dimension,
                                                   lengths_[0]);
          }
        }
        else
        {
          if (precision == FFTPrecision.Double)
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err3 = DftiNative.CreateDescriptor(ref desc_,
                                                   ConfigValue.DFTI_DOUBLE,
                                                   ConfigValue.DFTI_REAL,
                                                   dimension,
                                                   lengths_[0]);
          }
          else
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiCreateDescriptor");
            }

            int err4 = DftiNative.CreateDescriptor(ref desc_,
                                                   ConfigValue.DFTI_SINGLE,
                                                   ConfigValue.DFTI_REAL,
                                                   dimension,
                                                   lengths_[0]);
          }
        }
      }
      else
      {
        unsafe
        {
          // Pins lengths_ while the native call reads the per-dimension lengths through the
          // pointer.
          fixed (int* lengthPtr = lengths_)
          {
            if (domain == FFTDomain.Complex)
            {
              if (precision == FFTPrecision.Double)
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err5 = DftiNative.CreateDescriptor(ref desc_,
                                                       ConfigValue.DFTI_DOUBLE,
                                                       ConfigValue.DFTI_COMPLEX,
                                                       dimension,
                                                       lengthPtr);
              }
              else
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err6 = DftiNative.CreateDescriptor(ref desc_,
                                                       ConfigValue.DFTI_SINGLE,
                                                       ConfigValue.DFTI_COMPLEX,
                                                       dimension,
                                                       lengthPtr);
              }
            }
            else
            {
              if (precision == FFTPrecision.Double)
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err7 = DftiNative.CreateDescriptor(ref desc_,
                                                       ConfigValue.DFTI_DOUBLE,
                                                       ConfigValue.DFTI_REAL,
                                                       dimension,
                                                       lengthPtr);
              }
              else
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: DftiCreateDescriptor");
                }

                int err8 = DftiNative.CreateDescriptor(ref desc_,
                                                       ConfigValue.DFTI_SINGLE,
                                                       ConfigValue.DFTI_REAL,
                                                       dimension,
                                                       lengthPtr);
              }
            }
          }
        }
      }

      // Requests packed CCS storage for real-domain results.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiSetValue");
      }

      // No error checking because this will always be supported.
      int err =
       DftiNative.SetValue(desc_,
                           ConfigKey.DFTI_PACKED_FORMAT,
                           ConfigValue.DFTI_CCS_FORMAT);

      // The fields are assigned before the commit so that an exception thrown by ErrorCheck
      // reports the configuration that was just attempted, not the previous one.
      precision_ = precision;
      domain_ = domain;
      dimension_ = dimension;

      // Commit the new configuration
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      // Creation and the packed-format setting are not checked. Any failure is detected only here,
      // when the commit status is classified.
      long handleErr = DftiNative.CommitDescriptor(desc_);
      ErrorCheck(handleErr);
    }

    /// <summary>
    /// Copies the live native placement and scales into serializable fields. The handle itself is
    /// not serialized, so these values would otherwise be lost. This requires a live descriptor at
    /// serialization time.
    /// </summary>
    [System.Runtime.Serialization.OnSerializing]
    public void OnSerializing( System.Runtime.Serialization.StreamingContext cxt )
    {
      inPLace_ = IsInPlace();
      backwardScale_ = GetBackwardScaleFactor();
      forwardScale_ = GetForwardScaleFactor();
    }


    /// <summary>
    /// The processor type this manager is configured for. 
    /// </summary>
    public ProcessorType ManagerType
    {
      // The value is fixed and does not depend on the configuration.
      get { return ProcessorType.x64; }
    }

    /// <summary>
    /// Array of lengths of the signal
    /// </summary>
    public int[] Length
    {
      // Returns the internal array itself. Changing its entries changes what ErrorCheck and
      // deserialization see, but not the native descriptor.
      get { return lengths_; }
    }

    /// <summary>
    /// The precision.
    /// </summary>
    public FFTPrecision Precision
    {
      get { return precision_; }
    }

    /// <summary>
    /// The FFT domain.
    /// </summary>
    public FFTDomain Domain
    {
      get { return domain_; }
    }

    /// <summary>
    ///  The dimensionality of the signal.
    /// </summary>
    public int Dimension
    {
      get { return dimension_; }
    }

    /// <summary>
    /// True if FFT is in place. False out out of place.
    /// </summary>
    /// <returns>See <see cref="CenterSpace.NMath.Core.FFTManager">FFTManager</see>.</returns>
    public bool IsInPlace()
    {
      // get dfti configuration value 
      ConfigValue inplace = 0;

      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiGetValue");
      }

      int err =
       DftiNative.GetValue(desc_,
                           ConfigKey.DFTI_PLACEMENT,
                           ref inplace);
      // Only DFTI_INPLACE counts as in-place. Any other value, including the initial 0 if the
      // query writes nothing, gives false.
      if (inplace == ConfigValue.DFTI_INPLACE)
        return true;
      return false;
    }

    private int[] GetInputStrides()
    {
      // The array holds dimension_ + 1 entries so the native call can fill the offset plus one
      // stride per dimension. For a 2-D manager that is three entries.
      int[] strides = new int[dimension_ + 1];
      unsafe
      {
        fixed (int* strPtr = &strides[0])
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiGetValue");
          }

          int err =
           DftiNative.GetValue(desc_,
                               ConfigKey.DFTI_INPUT_STRIDES,
                               strPtr);
        }
      }
      return strides;
    }

    /// <summary>
    /// Gets/Sets the spacing between the samples of each 
    /// dimension in the data storage.
    /// </summary>
    public int DataStride
    {
      get
      {
        // The native strides array has dimension + 1 entries: the first is the offset of the first
        // element and the second is the spacing between samples. For example, {0, 2} reads every
        // second element starting at index 0. Only the second entry is returned, which is the
        // stride itself.
        return GetInputStrides()[1];
      }
      set
      {
        // The current strides are read back first so that setting the stride leaves the offset
        // unchanged.
        int[] strides = GetInputStrides();
        // Only the first-dimension stride is replaced. Offset and any further strides keep the
        // values just read back.
        strides[1] = value;
        unsafe
        {
          fixed (int* strPtr = &strides[0])
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiSetValue");
            }

            int err =
             DftiNative.SetValue(desc_,
                                 ConfigKey.DFTI_INPUT_STRIDES,
                                 strPtr);
          }

          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiCommitDescriptor");
          }

          int err2 = DftiNative.CommitDescriptor(desc_);
        }
      }
    }

    /// <summary>
    /// Gets/Sets the memory space between the first elements of
    /// a dimension in the data storage.
    /// </summary>
    public int DataOffset
    {
      // Read-modify-write on entry 0, the offset. Example: strides {0, 2} with offset 3 become {3,
      // 2}, so input is read from elements 3, 5, 7 and so on. The commit makes the change take
      // effect.
      set
      {
        int[] strides = GetInputStrides();
        strides[0] = value;
        unsafe
        {
          fixed (int* strPtr = &strides[0])
          {
            if (NMathConfiguration.LogVerbose)
            {
              NMathConfiguration.Log("Native call: DftiSetValue");
            }

            int err =
             DftiNative.SetValue(desc_,
                                 ConfigKey.DFTI_INPUT_STRIDES,
                                 strPtr);
          }

          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiCommitDescriptor");
          }

          int err2 = DftiNative.CommitDescriptor(desc_);
        }
      }
      get
      {
        // Entry 0 of the strides array is the offset.
        return GetInputStrides()[0];
      }
    }

    /// <summary>
    /// The number of signals to compute per call to FFT.
    /// </summary>
    public int SignalCount
    {
      // Sets how many transforms one compute call performs. The commit applies the change. Its
      // status is not passed to ErrorCheck, so an unsupported count shows up only at a later
      // checked commit or compute call.
      set
      {
        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiSetValue");
          }

          int err =
           DftiNative.SetValue(desc_,
                               ConfigKey.DFTI_NUMBER_OF_TRANSFORMS,
                               value);
        }

        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: DftiCommitDescriptor");
        }

        int err2 = DftiNative.CommitDescriptor(desc_);
      }
      get
      {
        // Starts at -1, and the native query overwrites it through the pointer.
        int sigCount = -1;

        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiGetValue");
          }

          int err =
           DftiNative.GetValue(desc_,
                               ConfigKey.DFTI_NUMBER_OF_TRANSFORMS,
                               &sigCount);
        }
        return sigCount;
      }
    }


    /// <summary>
    /// The spacing between the samples of the signal in the input array
    /// for 1D FFTs. Leave at 1 for n-dimensinoal FFTs.
    /// </summary>
    public int SignalStride
    {
      // Sets DFTI_INPUT_DISTANCE, the gap in elements between the first samples of consecutive
      // signals when SignalCount is above 1. Example: three length-8 signals stored back to back
      // need a value of 8, so they start at elements 0, 8 and 16.
      set
      {
        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiSetValue");
          }

          int err = DftiNative.SetValue(desc_,
                                        ConfigKey.DFTI_INPUT_DISTANCE,
                                        value);
        }

        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: DftiCommitDescriptor");
        }

        int err2 = DftiNative.CommitDescriptor(desc_);
      }
      get
      {
        int sigStride = -1;

        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiGetValue");
          }

          int err =
           DftiNative.GetValue(desc_,
                               ConfigKey.DFTI_INPUT_DISTANCE,
                               &sigStride);
        }
        return sigStride;
      }
    }

    /// <summary>
    /// Set the FFT manager to compute in place calculations. This destroys the input.
    /// </summary>
    public void SetInPlace()
    {
      // Switches the descriptor to in-place placement, so results overwrite the input buffer. The
      // commit that follows is required before the next transform uses the change.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiSetValue");
      }

      // In place computation
      int er = DftiNative.SetValue(desc_,
                                   ConfigKey.DFTI_PLACEMENT,
                                   ConfigValue.DFTI_INPLACE);

      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      int err = DftiNative.CommitDescriptor(desc_);
    }

    /// <summary>
    /// Set the FFT manger to compute out of place calculations. Does not destroy the input.
    /// </summary>
    public void SetOutOfPlace()
    {
      // Switches to out-of-place placement, so results go to a separate output buffer. The change
      // is committed in the same way.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiSetValue");
      }

      // Out-of-place computation
      int er = DftiNative.SetValue(desc_,
                                   ConfigKey.DFTI_PLACEMENT,
                                   ConfigValue.DFTI_NOT_INPLACE);

      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      int err = DftiNative.CommitDescriptor(desc_);
    }

    /// <summary>
    /// The scale applied to the result of the forward fft.
    /// </summary>
    /// <param name="scale">The scale</param>
    public void SetForwardScale( double scale )
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiSetValue");
      }

      // The scale multiplies every output of the forward transform. Example: 1.0 / N for N samples
      // normalizes the forward result.
      int err = DftiNative.SetValue(desc_,
                                    ConfigKey.DFTI_FORWARD_SCALE_DOUBLE,
                                    scale);

      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      int err2 = DftiNative.CommitDescriptor(desc_);
    }

    /// <summary>
    /// The scale factor applied to the forward FFT
    /// </summary>
    public double GetForwardScaleFactor()
    {
      // The value is read into a variable matching the descriptor's precision. A single-precision
      // descriptor stores its scale as a float, which is then widened to double on return.
      if (precision_ == FFTPrecision.Double)
      {
        double dScale = 0.0;
        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiGetValue");
          }

          int err =
            DftiNative.GetValue(desc_,
                                ConfigKey.DFTI_FORWARD_SCALE_DOUBLE,
                                ref dScale);
        }
        return dScale;
      }
      else
      {
        // Single-precision path. The float is widened to double when returned.
        float fScale = 0.0f;
        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiGetValue");
          }

          int err =
          DftiNative.GetValue(desc_,
                              ConfigKey.DFTI_FORWARD_SCALE_DOUBLE,
                              ref fScale);
        }
        return fScale;
      }
    }

    /// <summary>
    /// The scale factor applied to the backwards FFT.
    /// </summary>
    /// <param name="scale">The scale</param>
    public void SetBackwardScale( double scale )
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiSetValue");
      }

      // Same pattern as SetForwardScale, for the backward transform. Example: 1.0 / N here makes a
      // forward-then-backward round trip return the original samples when the forward scale is 1.
      int err = DftiNative.SetValue(desc_,
                                    ConfigKey.DFTI_BACKWARD_SCALE_DOUBLE,
                                    scale);

      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      int err2 = DftiNative.CommitDescriptor(desc_);
    }

    /// <summary>
    /// The scale applied to the result of the backward fft.
    /// </summary>
    public double GetBackwardScaleFactor()
    {
      // Same precision split as GetForwardScaleFactor, for the backward scale.
      if (precision_ == FFTPrecision.Double)
      {
        double dScale = 0.0;
        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiGetValue");
          }

          int err =
            DftiNative.GetValue(desc_,
                                ConfigKey.DFTI_BACKWARD_SCALE_DOUBLE,
                                ref dScale);
        }
        return dScale;
      }
      else
      {
        float fScale = 0.0f;
        unsafe
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiGetValue");
          }

          int err =
           DftiNative.GetValue(desc_,
                               ConfigKey.DFTI_BACKWARD_SCALE_DOUBLE,
                               ref fScale);
        }
        return fScale;
      }
    }

    /// <summary>
    /// Commits any configurations.
    /// </summary>
    public void CommitConfiguration()
    {
      // Unlike the individual setters, this commit is checked and throws FFTKernelException on
      // failure. Call it after a series of setter changes to find out whether the combined
      // configuration is valid.
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiCommitDescriptor");
      }

      // Commit the new configuration
      long handleErr = DftiNative.CommitDescriptor(desc_);
      ErrorCheck(handleErr);
    }

    /// <summary>
    /// Destructor for the FFTManager class.
    /// </summary>
    ~FFTManager()
    {
      // Runs only if Dispose was never called, and frees the native descriptor so it does not
      // leak.
      Dispose( false );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// Classifies a native status code. No error returns normally, and every other class throws
    /// FFTKernelException carrying the code, the dimension, the first length, the precision and the
    /// domain.
    /// </summary>
    private void ErrorCheck( long handleErr )
    {
      if (NMathConfiguration.LogVerbose)
      {
        NMathConfiguration.Log("Native call: DftiErrorClass");
      }

      // Each ErrorClass call tests one class at a time, so the checks go from no error to memory
      // error to configuration errors, and whatever remains is reported as internal.
      if (!DftiNative.ErrorClass(handleErr, ErrorClass.DFTI_NO_ERROR))
      {
        if (NMathConfiguration.LogVerbose)
        {
          NMathConfiguration.Log("Native call: DftiErrorClass");
        }

        // Memory failures get their own message, kept separate from configuration problems.
        if (DftiNative.ErrorClass(handleErr, ErrorClass.DFTI_MEMORY_ERROR))
        {
          throw new
            FFTKernelException( "Memory Error: ",
                                (int)handleErr,
                                Dimension,
                                Length[0],
                                Precision,
                                Domain );
        }
        else
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiErrorClass");
          }

          // Both invalid settings and settings that conflict with each other are reported with the
          // same message.
          if (DftiNative.ErrorClass(handleErr, ErrorClass.DFTI_CONFIGURATION_ERROR) ||
              DftiNative.ErrorClass(handleErr, ErrorClass.DFTI_INCONSISTENT_CONFIGURATION))
          {
            throw new
              FFTKernelException( "Invalid FFT Configuration: ",
                                  (int)handleErr,
                                  Dimension,
                                  Length[0],
                                  Precision,
                                  Domain );
          }
          else
          {
            // Any status not matched above ends up here.
            throw new
              FFTKernelException( "Internal Error: Please contact support at CenterSpace.",
                                  (int)handleErr,
                                  Dimension,
                                  Length[0],
                                  Precision,
                                  Domain );
          }
        }
      }
    }

    /// <summary>
    /// Disposes the FFTManager class.
    /// </summary>
    public void Dispose()
    {
      // Frees the handle now. SuppressFinalize then stops the finalizer from running for an
      // already released manager.
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    unsafe private void Dispose( bool disposing )
    {
      // The disposed_ flag makes repeated calls harmless. The zero check skips managers that were
      // never configured and so have no handle to free.
      if (!disposed_)
        if ((void*)desc_ != null)
        {
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: DftiFreeDescriptor");
          }

          DftiNative.FreeDescriptor(ref desc_);
        }
      // Set even when there was no handle, so later calls do nothing.
      disposed_ = true;
    }

    /// <summary>
    /// Starts false and is set by the first Dispose call, whether explicit or from the finalizer.
    /// </summary>
    bool disposed_ = false;
  }
}
