// Stand-in for the DFTI configuration enums of App.LinearAlgebra, passed by value to the MKL DFTI
// functions (Intel MKL, loaded on x86-64). Values as in mkl_dfti.h.
namespace App.LinearAlgebra
{
  public enum ConfigKey
  {
    DFTI_FORWARD_SCALE_DOUBLE = 4,
    DFTI_BACKWARD_SCALE_DOUBLE = 5,
    DFTI_NUMBER_OF_TRANSFORMS = 7,
    DFTI_PLACEMENT = 11,
    DFTI_INPUT_STRIDES = 12,
    DFTI_INPUT_DISTANCE = 14,
    DFTI_PACKED_FORMAT = 21
  }

  public enum ConfigValue
  {
    DFTI_COMPLEX = 32,
    DFTI_REAL = 33,
    DFTI_SINGLE = 35,
    DFTI_DOUBLE = 36,
    DFTI_INPLACE = 43,
    DFTI_NOT_INPLACE = 44,
    DFTI_CCS_FORMAT = 54
  }

  public enum ErrorClass
  {
    DFTI_NO_ERROR = 0,
    DFTI_MEMORY_ERROR = 1,
    DFTI_CONFIGURATION_ERROR = 2,
    DFTI_INCONSISTENT_CONFIGURATION = 3
  }
}
