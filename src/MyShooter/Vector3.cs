/*
 * A mutable 3D vector with public fields; the operators and products return new instances, while
 * Normalize changes the vector it is called on. Mesh uses it for face and vertex normals, and
 * RotateVector combines the products and operators to turn a vector about an axis.
 */
using System;

namespace MyShooter
{
    public class Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3()
        {
        }

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float getX()
        {
            return X;
        }

        public float getY()
        {
            return Y;
        }

        public float getZ()
        {
            return Z;
        }

        public void setX(float x)
        {
            X = x;
        }

        public void setY(float y)
        {
            Y = y;
        }

        public void setZ(float z)
        {
            Z = z;
        }

        public float Magnitude
        {
            get { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        /// <summary>
        /// A zero vector is left unchanged instead of dividing by zero; e.g. (3, 4, 0), magnitude
        /// 5, becomes (0.6, 0.8, 0).
        /// </summary>
        public void Normalize()
        {
            float m = Magnitude;
            if (m > 0)
            {
                X /= m;
                Y /= m;
                Z /= m;
            }
        }

        public static float DotProduct(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector3 CrossProduct(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        // Rotates v by angleDegrees about axis (Rodrigues' rotation formula).
        public static Vector3 RotateVector(Vector3 v, float angleDegrees, Vector3 axis)
        {
            // The axis is copied before normalising, so the caller's vector is not changed and an
            // axis of any nonzero length works.
            Vector3 k = new Vector3(axis.X, axis.Y, axis.Z);
            k.Normalize();
            float angle = CSGL.Math2.ToRadians(angleDegrees);
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            // E.g. (1, 0, 0) turned 90 degrees about (0, 0, 1): c = 0, s = 1, the cross term is
            // (0, 1, 0) and the dot term 0, giving (0, 1, 0) up to rounding.
            return c * v + s * CrossProduct(k, v) + ((1 - c) * DotProduct(k, v)) * k;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.X, -a.Y, -a.Z);
        }

        public static Vector3 operator *(float s, Vector3 v)
        {
            return new Vector3(s * v.X, s * v.Y, s * v.Z);
        }
    }
}
