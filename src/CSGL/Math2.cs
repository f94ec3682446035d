/*
 * Converts degrees to radians, e.g. 180 gives pi.
 */
using System;

namespace CSGL
{
    public static class Math2
    {
        public static float ToRadians(float degrees)
        {
            return degrees * (float)Math.PI / 180.0f;
        }
    }
}
