using System;

namespace IAStorUtil
{
    /// <summary>
    /// Tolerance-based equality for double and float. In the nullable overloads two nulls match,
    /// and a null never matches a value.
    /// </summary>
    public static class FloatingPointExtensions
    {

        //Double Extentions
        /// <summary>
        /// Compares 2 doubles and returns if they are equal based on the Double.Epsilon value
        /// </summary>
        public static bool IsEqualTo(this double firstNumber, double secondNumber)
        {
            // double.Epsilon is the smallest positive double, so this is close to exact equality:
            // 0.1 + 0.2 and 0.3 differ by about 5.6e-17 and do not match.
            return IsEqualTo(firstNumber, secondNumber, double.Epsilon);
        }

        public static bool IsEqualTo(this double? firstNumber, double? secondNumber)
        {
            return IsEqualTo(firstNumber, secondNumber, Double.Epsilon);
        }


        /// <summary>
        /// Compares 2 nullable doubles and returns if they are equal within the given tolerance
        /// </summary>
        public static bool IsEqualTo(this double? firstNumber, double? secondNumber, double tolerance)
        {
            // Exactly one side is null.
            if (firstNumber.HasValue != secondNumber.HasValue)
            {
                return false;
            }

            if ((!firstNumber.HasValue) && (!secondNumber.HasValue))
            {
                return true;
            }

            return IsEqualTo(firstNumber.Value, secondNumber.Value, tolerance);
        }

        /// <summary>
        /// Compares 2 doubles and returns if they are the tolerance of oneach other
        /// </summary>
        /// <param name="tolerance">the + and - differnce between the 2 number to be consdiered a match</param>
        public static bool IsEqualTo(this double firstNumber, double secondNumber, double tolerance)
        {
            //Uses <= so that comparing 0 and -0 still counts as a match
            return ((Math.Abs(firstNumber - secondNumber) <= tolerance));
        }
        #region Float
        /// <summary>
        /// Compares 2 floats and returns if they are equal with in the float.Epsilon
        /// </summary>
        public static bool IsEqualTo(this float firstNumber, float secondNumber)
        {
            // float.Epsilon is equally tiny, so only nearly identical floats match.
            return IsEqualTo(firstNumber, secondNumber, float.Epsilon);
        }

        public static bool IsEqualTo(this float? firstNumber, float? secondNumber)
        {
            return IsEqualTo(firstNumber, secondNumber, Single.Epsilon);
        }


        /// <summary>
        /// Compares 2 nullable floats and returns if they are equal within the given tolerance
        /// </summary>
        public static bool IsEqualTo(this float? firstNumber, float? secondNumber, float tolerance)
        {
            if (firstNumber.HasValue != secondNumber.HasValue)
            {
                return false;
            }

            if ((!firstNumber.HasValue) && (!secondNumber.HasValue))
            {
                return true;
            }

            return IsEqualTo(firstNumber.Value, secondNumber.Value, tolerance);
        }

        /// <summary>
        /// Compares 2 floats and returns if they are the tolerance of oneach other
        /// </summary>
        /// <param name="tolerance">the + and - differnce between the 2 number to be consdiered a match</param>
        public static bool IsEqualTo(this float firstNumber, float secondNumber, float tolerance)
        {
            // The subtraction is done in float precision. A NaN operand, or infinity minus
            // infinity, gives NaN, so NaN never matches anything, itself included.
            return ((Math.Abs(firstNumber - secondNumber) <= tolerance));
        }
        #endregion
    }
}
