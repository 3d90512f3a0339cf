/*
 * Static decimal math helpers for the statistics classes. Abs, Pow, Sqrt and KahanSum stay in
 * decimal arithmetic. The trigonometric, exponential and logarithmic functions round-trip through
 * double, so they carry only double precision. Sqrt seeds a bisection with the double square root
 * and refines it within decimal precision.
 */
using System;
using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
{
    public sealed class DecMath
    {
        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private DecMath() { }

        public const decimal PI = 3.1415926535897932384626433833m;
        public const decimal e = 2.71828182845904523536028747m;

        public static decimal Abs(decimal value) {
            if (value < 0)
                return -1 * value;
            return value;
        }

        /// <summary>
        /// In these double wrappers, casting a NaN, infinite or out-of-range result back to decimal
        /// throws OverflowException, as happens for Log(0) or Exp(100).
        /// </summary>
        public static decimal Atan(decimal angle) { return (decimal)Math.Atan((double)angle); }
        public static decimal Cos(decimal angle) { return (decimal)Math.Cos((double)angle); }
        public static decimal Exp(decimal value) { return (decimal)Math.Exp((double)value); }

        /// <summary>
        /// Works in double, so 5 gives 5 × 4 × 3 × 2 × 1 = 120. Above 170 the product becomes
        /// infinity.
        /// </summary>
        public static double Factorial(int value)
        {
            if (value == 0)
                return 1;

            double factorial = value;

            for (int i = value - 1; i > 0; i--)
                factorial *= i;
            return factorial;
        }

        /// <summary>
        /// Multiplies value by itself power times: Pow(1.5m, 3) = 3.375. Any power below 1,
        /// including 0, throws ArgumentException.
        /// </summary>
        public static decimal Pow(decimal value, int power)
        {
            if (power < 1)
                throw (new ArgumentException("power must be greater than 1.", "power"));

            decimal product = 1.0m;

            for (int i = power; i > 0; i--)
                product *= value;
            return product;
        }

        public static decimal Pow(decimal value, long power)
        {
            if (power < 1)
                throw (new ArgumentException("power must be greater than 1.", "power"));

            decimal product = 1.0m;

            for (long i = power; i > 0; i--)
                product *= value;
            return product;
        }

        /// <summary>
        /// Parses with Convert.ToDecimal under the current culture. A malformed string gives false,
        /// while a number too large for decimal rethrows OverflowException instead of returning
        /// false.
        /// </summary>
        public static bool IsDecimal(string value)
        {
            try {
                decimal test = Convert.ToDecimal(value);
            }
            catch (FormatException) {
                return false;
            }
            catch (OverflowException) {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Math.DivRem's remainder takes the dividend's sign, so −3 leaves −1. IsOdd tests for a
        /// nonzero remainder rather than 1, so negative odd numbers still count.
        /// </summary>
        public static bool IsEven(int value)
        {
            int iRemainder;
            Math.DivRem(value, 2, out iRemainder);

            if (iRemainder == 0)
                return true;
            return false;
        }

        public static bool IsOdd(int value)
        {
            int iRemainder;
            Math.DivRem(value, 2, out iRemainder);

            if (iRemainder != 0)
                return true;
            return false;
        }

        public static decimal Log(decimal value) { return (decimal)Math.Log((double)value); }
        public static decimal Log10(decimal value) { return (decimal)Math.Log10((double)value); }
        public static decimal Sin(decimal angle) { return (decimal)Math.Sin((double)angle); }

        /// <summary>
        /// Exact 0 and 1 return early, and negative input throws.
        /// </summary>
        public static decimal Sqrt(decimal value)
        {
            if (value == 1) return 1;
            if (value == 0) return 0;
            if (value < 0)
                throw (new ArgumentException("Argument to Sqrt method must be greater than " +
                    "or equal to 0."));

            decimal decNextGuess = (decimal)Math.Sqrt((double)value);
            decimal decHighEnd, decLowEnd;

            // The root of a value above 1 lies between 1 and the value. The root of a value below
            // 1 lies between the value and 1, so [0, 1] brackets it.
            if (value > 1) {
                decHighEnd = value;
                decLowEnd = 1;
            }
            else {
                decHighEnd = 1;
                decLowEnd = 0;
            }
            return SquareRoot(value, decLowEnd, decHighEnd, decNextGuess);
        }

        /// <summary>
        /// Bisection from an initial guess: each pass moves the bound on the side the guess
        /// overshoots, then takes the midpoint. It stops on an exact square or after 1000 passes.
        /// For 0.25, the first guess 0.5 squares exactly and returns at once.
        /// </summary>
        private static decimal SquareRoot(decimal decSubject, decimal decLowEnd,
            decimal decHighEnd, decimal decNextGuess)
        {
            for (int i = 0; i < 1000; i++) {
                decimal sqrResult = decNextGuess * decNextGuess;
                if (sqrResult == decSubject)
                    return decNextGuess;
                if (sqrResult > decSubject)
                    decHighEnd = decNextGuess;
                else decLowEnd = decNextGuess;

                decNextGuess = (decLowEnd + decHighEnd) / 2;
            }
            return decNextGuess;
        }

        /// <summary>
        /// Compensated summation: correction keeps the part of each addition lost to rounding and
        /// subtracts it from the next value. An empty array gives 0.
        /// </summary>
        public static decimal KahanSum(decimal[] values)
        {
            if (values.Length == 0)
                return 0;

            decimal subTotal = values[0];
            decimal correction = 0;

            for (int i = 1; i < values.Length; i++) {
                decimal adjustedValue = values[i] - correction;
                decimal newSubTotal = subTotal + adjustedValue;

                correction = (newSubTotal - subTotal);
                correction -= adjustedValue;
                subTotal = newSubTotal;
            }
            return subTotal;
        }

        /// <summary>
        /// Copies the list to an array and uses the array overload.
        /// </summary>
        public static decimal KahanSum(List<decimal> values)
        {
            return DecMath.KahanSum(values.ToArray());
        }
    }
}
