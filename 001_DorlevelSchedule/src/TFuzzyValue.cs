/*
 * Turns a numeric input into a fuzzy value by picking the first parameter range that contains the
 * input and interpolating linearly inside it. FuzzyParameter does the interpolation, and
 * TFuzzyValue truncates the input and selects the range. TFuzzyValueList keeps one TFuzzyValue per
 * criterion, each fixed to a less-than or greater-than shape, and routes Calculate calls to it.
 * Results are read afterwards from each holder's Value field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// One segment: the closed range Lower..Upper mapped onto the output range
    /// AlfaLower..AlfaUpper, with Alfa used when the range is a single point.
    /// </summary>
    public class FuzzyParameter
    {
        public double Alfa;
        public double AlfaLower;
        public double AlfaUpper;
        public long Lower;
        public long Upper;
        public FuzzyParameter(double pAlfa, double pAlfaLower, double pAlfaUpper, long pLower, long pUpper)
        {
            Alfa = pAlfa;
            AlfaLower = pAlfaLower;
            AlfaUpper = pAlfaUpper;
            Lower = pLower;
            Upper = pUpper;
        }

        /// <summary>
        /// Interpolates linearly inside the range. Value is not clamped, so results stay between
        /// AlfaLower and AlfaUpper only when Value lies in Lower..Upper, which TFuzzyValue checks
        /// before calling.
        /// </summary>
        public double CalculateFuzzyValue(TFuzzyFunctionType FunctionType, long Value)
        {
            double vFuzzyValue = 0;
            switch (FunctionType)
            {
                case TFuzzyFunctionType.fftLessThan:
                    {
                        // Less-than falls as Value rises: Lower gives AlfaUpper and Upper gives
                        // AlfaLower. Example: range 0..100, AlfaLower 0.2, AlfaUpper 1.0 and Value
                        // 25 give 0.2 + 0.8 * 75/100 = 0.8.
                        if (Upper != Lower)
                        {
                            vFuzzyValue = AlfaLower + ((AlfaUpper - AlfaLower) * (((double)(Upper - Value)) / ((double)(Upper - Lower))));

                        }
                        else
                        {
                            // A zero-width range would divide by zero, so the fixed Alfa is
                            // returned instead.
                            vFuzzyValue = Alfa;
                        }
                        break;
                    }
                case TFuzzyFunctionType.fftGreaterThan:
                    {
                        if (Upper != Lower)
                        {
                            // Greater-than rises with Value: with the same numbers, Value 25 gives
                            // 0.2 + 0.8 * 25/100 = 0.4.
                            vFuzzyValue = AlfaLower + ((AlfaUpper - AlfaLower) * (((double)(Value - Lower)) / ((double)(Upper - Lower))));
                        }
                        else
                        {
                            vFuzzyValue = Alfa;
                        }
                        break;
                    }
            }
            // Any other function type returns 0.
            return vFuzzyValue;
        }
    }
    /// <summary>
    /// Holds the computed fuzzy value for one criterion. FuzzyFunctionType fixes the curve shape,
    /// and FuzzyValueFor fixes which criterion the holder serves.
    /// </summary>
    public class TFuzzyValue
    {
        public TFuzzyFunctionType FuzzyFunctionType;
        public TFuzzyValueFor FuzzyValueFor;
        /// <summary>
        /// Starts at 0 and keeps its last result when a later calculation finds no matching range.
        /// </summary>
        public double Value;
        public TFuzzyValue(TFuzzyFunctionType pFuzzyFunctionType, TFuzzyValueFor pFuzzyValueFor)
        {
            FuzzyFunctionType = pFuzzyFunctionType;
            FuzzyValueFor = pFuzzyValueFor;
            Value = 0;
        }
        /// <summary>
        /// Converts Input to a whole number, finds the range that holds it and stores the
        /// interpolated result in Value. The parameter list is read but never changed.
        /// </summary>
        public void CalculateFuzzyValue(List<FuzzyParameter> FuzzyParams, double Input)
        {
            long tmpValue = 0;

            switch (FuzzyValueFor)
            {
                case TFuzzyValueFor.fvfLessThanProdResource:
                    {
                        // The cast truncates toward zero, so 7.9 becomes 7 before range matching.
                        // Every listed criterion converts its input the same way.
                        tmpValue = (Int64)Input;
                        break;
                    }
                case TFuzzyValueFor.fvfGreaterThanMachine:
                    {
                        tmpValue = (Int64)Input; ;
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanSetupTime:
                    {
                        tmpValue = (Int64)Input;
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanTardiness:
                    {
                        tmpValue = (Int64)Input;
                        break;
                    }
                case TFuzzyValueFor.fvfGreaterThanTardiness:
                    {
                        tmpValue = (Int64)Input;
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanForRemainingHours:
                    {
                        tmpValue = (Int64)Input;
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanForAvailableTime:
                    {
                        tmpValue = (Int64)Input;
                        break;
                    }
                // An unlisted criterion leaves tmpValue at 0.
                default:
                    break;
            }
            // Parameters are scanned in list order, and the first whose inclusive Lower..Upper
            // contains tmpValue is used. A value on a boundary shared by two ranges goes to the
            // earlier one.
            for (int i = 0; i < FuzzyParams.Count; i++)
            {
                FuzzyParameter fp = FuzzyParams.ElementAt(i);
                if (tmpValue >= fp.Lower && tmpValue <= fp.Upper)
                {
                    // Every listed criterion makes the same call. An unlisted criterion can match
                    // a range yet leaves Value unchanged.
                    switch (FuzzyValueFor)
                    {
                        case TFuzzyValueFor.fvfLessThanProdResource:
                            {
                                Value = fp.CalculateFuzzyValue(FuzzyFunctionType, tmpValue);
                                break;
                            }
                        case TFuzzyValueFor.fvfGreaterThanMachine:
                            {
                                Value = fp.CalculateFuzzyValue(FuzzyFunctionType, tmpValue);
                                break;
                            }
                        case TFuzzyValueFor.fvfLessThanSetupTime:
                            {
                                Value = fp.CalculateFuzzyValue(FuzzyFunctionType, tmpValue);
                                break;
                            }
                        case TFuzzyValueFor.fvfLessThanTardiness:
                            {
                                Value = fp.CalculateFuzzyValue(FuzzyFunctionType, tmpValue);
                                break;
                            }
                        case TFuzzyValueFor.fvfGreaterThanTardiness:
                            {
                                Value = fp.CalculateFuzzyValue(FuzzyFunctionType, tmpValue);
                                break;
                            }
                        case TFuzzyValueFor.fvfLessThanForRemainingHours:
                            {
                                Value = fp.CalculateFuzzyValue(FuzzyFunctionType, tmpValue);
                                break;
                            }
                        case TFuzzyValueFor.fvfLessThanForAvailableTime:
                            {
                                Value = fp.CalculateFuzzyValue(FuzzyFunctionType, tmpValue);
                                break;
                            }
                        default:
                            break;
                    }
                    // Stops after the first matching range, so later overlapping ranges are never
                    // evaluated.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Keeps one result holder per criterion. Tardiness has both a less-than and a greater-than
    /// holder, so the same input can be scored both ways.
    /// </summary>
    public class TFuzzyValueList
    {
        public TFuzzyValue fvLessThanForProdResource;
        public TFuzzyValue fvGreaterThanForMachine;
        public TFuzzyValue fvLessThanForSetuptime;
        public TFuzzyValue fvLessThanForTardiness;
        public TFuzzyValue fvGreaterThanForTardiness;
        public TFuzzyValue fvLessThanForRemainingHours;
        public TFuzzyValue fvLessThanForAvailableTime;
        /// <summary>
        /// The curve shape for each criterion is fixed here rather than taken from the parameters:
        /// the machine and greater-than-tardiness holders rise with input, and all others fall.
        /// </summary>
        public TFuzzyValueList()
        {
            fvLessThanForProdResource = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanProdResource);
            fvGreaterThanForMachine = new TFuzzyValue(TFuzzyFunctionType.fftGreaterThan, TFuzzyValueFor.fvfGreaterThanMachine);
            fvLessThanForSetuptime = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanSetupTime);
            fvLessThanForTardiness = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanTardiness);
            fvGreaterThanForTardiness = new TFuzzyValue(TFuzzyFunctionType.fftGreaterThan, TFuzzyValueFor.fvfGreaterThanTardiness);
            fvLessThanForRemainingHours = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanForRemainingHours);
            fvLessThanForAvailableTime = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanForAvailableTime);
        }
        /// <summary>
        /// Routes the input to the holder for fvf only. Other holders keep their previous Value,
        /// and an unknown fvf does nothing. The same parameter list serves whichever criterion is
        /// named, so callers pass the list meant for that criterion.
        /// </summary>
        public void Calculate(List<FuzzyParameter> FuzzyParameters, TFuzzyValueFor fvf, double Input)
        {
            switch (fvf)
            {
                case TFuzzyValueFor.fvfLessThanProdResource:
                    {
                        fvLessThanForProdResource.CalculateFuzzyValue(FuzzyParameters, Input);
                        break;
                    }
                case TFuzzyValueFor.fvfGreaterThanMachine:
                    {
                        fvGreaterThanForMachine.CalculateFuzzyValue(FuzzyParameters, Input);
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanSetupTime:
                    {
                        fvLessThanForSetuptime.CalculateFuzzyValue(FuzzyParameters, Input);
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanTardiness:
                    {
                        fvLessThanForTardiness.CalculateFuzzyValue(FuzzyParameters, Input);
                        break;
                    }
                case TFuzzyValueFor.fvfGreaterThanTardiness:
                    {
                        fvGreaterThanForTardiness.CalculateFuzzyValue(FuzzyParameters, Input);
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanForRemainingHours:
                    {
                        fvLessThanForRemainingHours.CalculateFuzzyValue(FuzzyParameters, Input);
                        break;
                    }
                case TFuzzyValueFor.fvfLessThanForAvailableTime:
                    {
                        fvLessThanForAvailableTime.CalculateFuzzyValue(FuzzyParameters, Input);
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
