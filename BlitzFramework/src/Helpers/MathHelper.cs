/*
 * Gives part as a whole-number percentage of basis: basis 8 and part 1 give 12.5, which rounds
 * away from zero to 13.
 */
using System;

namespace BlitzFramework.Helpers {
    public class MathHelper {
        public static double PercentualPart(int basis, int part) {
            double percentPerUnit = 100.0 / basis;
            return Math.Round(part * percentPerUnit, MidpointRounding.AwayFromZero);
        }
    }
}
