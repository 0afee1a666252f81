/*
 * Provides a double-precision 3D vector struct, a 4x4 homogeneous matrix class and static helpers
 * that test whether a rectangle fits inside a box-shaped item, given the rectangle's centre,
 * half-extents and rotation angles in degrees. The fit checks build the rectangle's corner points
 * and rotate them about its centre through RotateZRXRY. That rotation runs about Z, then the local
 * X axis, then the local Y axis, building each step with Matrix44.SetArbRot and applying it with
 * the matrix-times-point operator. Each point is then compared against half-extents widened by 0.5
 * percent of the item's smallest side. Near-zero tests use the fixed absolute threshold EpsilonD.
 * Vectors are mutable structs, so helpers write results back into lists and ref parameters instead
 * of relying on changes to copies.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// ATTENTION: The following library is not designed for speed. Use it wisely.
    /// </summary>
    public class GeometricUtilities
    {
        /// <summary>
        /// Machine epsilon of double (2^-52), used here as an absolute threshold: 1e-17 counts as
        /// zero but 1e-15 does not, whatever the magnitude of the surrounding data.
        /// </summary>
        private const double EpsilonD = 2.220446049250313E-16;

        /// <summary>
        /// Compared for exact equality against item.Geo.Shape3D in DoesLeoFitIntoDataItem, so a
        /// Shape3D with several of these bits set matches none of the cases and takes the default
        /// branch.
        /// </summary>
        private const int ShapeConeX = 0b10000000; //128
        private const int ShapeConeY = 0b01000000; //64
        private const int ShapeConeZ = 0b00010000; //16

        /// <summary>
        /// Holds the same 0.5 as a percentage; the calculations below use the fraction
        /// _toleranceFactor.
        /// </summary>
        public const double TolerancePercent = 0.5;
        /// <summary>
        /// 0.5 percent as a fraction; it is multiplied by the smallest box dimension to give an
        /// absolute tolerance, e.g. a smallest side of 40 gives 0.2.
        /// </summary>
        private const double _toleranceFactor = 0.005;

        [Serializable]
        public struct Vector3D : System.Runtime.Serialization.ISerializable, ICloneable, IEquatable<Vector3D>
        {
            private double _x;
            private double _y;
            private double _z;

            /// <summary>
            /// Reading a static readonly struct field yields a copy, so callers can mutate what
            /// they read (as RotateZRXRY does) without changing these shared values.
            /// </summary>
            public static readonly Vector3D Zero = new Vector3D(0, 0, 0);
            public static readonly Vector3D XAxis = new Vector3D(1, 0, 0);
            public static readonly Vector3D YAxis = new Vector3D(0, 1, 0);
            public static readonly Vector3D ZAxis = new Vector3D(0, 0, 1);

            #region Constructors

            public Vector3D(double x, double y, double z)
            {
                this._x = x;
                this._y = y;
                this._z = z;
            }

            /// <summary>
            /// Reads only indices 0 to 2; extra elements are ignored and a shorter array throws
            /// IndexOutOfRangeException.
            /// </summary>
            public Vector3D(double[] coordinates)
            {
                this._x = coordinates[0];
                this._y = coordinates[1];
                this._z = coordinates[2];
            }

            public Vector3D(Vector3D vector)
            {
                this._x = vector.X;
                this._y = vector.Y;
                this._z = vector.Z;
            }

            /// <summary>
            /// Deserialization constructor of the ISerializable pattern; its keys must stay
            /// identical to those written in GetObjectData.
            /// </summary>
            private Vector3D(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                this._x = info.GetDouble("X");
                this._y = info.GetDouble("Y");
                this._z = info.GetDouble("Z");
            }
            #endregion

            #region Misc

            public double X
            {
                get { return _x; }
                set { _x = value; }
            }

            public double Y
            {
                get { return _y; }
                set { _y = value; }
            }

            public double Z
            {
                get { return _z; }
                set { _z = value; }
            }

            #endregion

            #region  Clone

            object ICloneable.Clone()
            {
                return new Vector3D(this);
            }

            /// <summary>
            /// Plain assignment of a struct already copies it; Clone returns the same kind of
            /// independent copy, typed, while the explicit ICloneable version returns it boxed.
            /// </summary>
            public Vector3D Clone()
            {
                return new Vector3D(this);
            }
            #endregion

            #region  ISerializable

            /// <summary>
            /// Writes the three components under the keys X, Y and Z, which the private constructor
            /// reads back.
            /// </summary>
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                info.AddValue("X", this._x);
                info.AddValue("Y", this._y);
                info.AddValue("Z", this._z);
            }
            #endregion

            #region IEquatable Members

            /// <summary>
            /// Exact double comparison: (0.1 + 0.2, 0, 0) does not equal (0.3, 0, 0), and a vector
            /// with a NaN component is unequal even to itself.
            /// </summary>
            public bool Equals(Vector3D other)
            {
                return _x == other.X && _y == other.Y && _z == other.Z;
            }
            #endregion

            #region  Static methods

            public static Vector3D Add(Vector3D v, Vector3D w)
            {
                return new Vector3D(v.X + w.X, v.Y + w.Y, v.Z + w.Z);
            }

            /// <summary>
            /// Adds the scalar to every component, e.g. (1,2,3) + 1 gives (2,3,4); this is a shift,
            /// not a scaling.
            /// </summary>
            public static Vector3D Add(Vector3D v, double s)
            {
                return new Vector3D(v.X + s, v.Y + s, v.Z + s);
            }

            /// <summary>
            /// u and v arrive by value, so w may be the same variable as u or v; writing w's
            /// components cannot disturb the inputs still being read. The other ref overloads
            /// behave the same way.
            /// </summary>
            public static void Add(Vector3D u, Vector3D v, ref Vector3D w)
            {
                w.X = u.X + v.X;
                w.Y = u.Y + v.Y;
                w.Z = u.Z + v.Z;
            }

            public static void Add(Vector3D u, double s, ref Vector3D v)
            {
                v.X = u.X + s;
                v.Y = u.Y + s;
                v.Z = u.Z + s;
            }

            public static Vector3D Subtract(Vector3D v, Vector3D w)
            {
                return new Vector3D(v.X - w.X, v.Y - w.Y, v.Z - w.Z);
            }

            public static Vector3D Subtract(Vector3D v, double s)
            {
                return new Vector3D(v.X - s, v.Y - s, v.Z - s);
            }

            /// <summary>
            /// Scalar minus each component, e.g. 10 - (1,2,3) gives (9,8,7).
            /// </summary>
            public static Vector3D Subtract(double s, Vector3D v)
            {
                return new Vector3D(s - v.X, s - v.Y, s - v.Z);
            }

            public static void Subtract(Vector3D u, Vector3D v, ref Vector3D w)
            {
                w.X = u.X - v.X;
                w.Y = u.Y - v.Y;
                w.Z = u.Z - v.Z;
            }

            public static void Subtract(Vector3D u, double s, ref Vector3D v)
            {
                v.X = u.X - s;
                v.Y = u.Y - s;
                v.Z = u.Z - s;
            }

            public static void Subtract(double s, Vector3D u, ref Vector3D v)
            {
                v.X = s - u.X;
                v.Y = s - u.Y;
                v.Z = s - u.Z;
            }

            /// <summary>
            /// Componentwise division; with doubles, a zero component in v yields infinity or NaN
            /// rather than an exception.
            /// </summary>
            public static Vector3D Divide(Vector3D u, Vector3D v)
            {
                return new Vector3D(u.X / v.X, u.Y / v.Y, u.Z / v.Z);
            }

            public static Vector3D Divide(Vector3D v, double s)
            {
                return new Vector3D(v.X / s, v.Y / s, v.Z / s);
            }

            /// <summary>
            /// Divides the scalar by each component, e.g. 1 / (2,4,8) gives (0.5, 0.25, 0.125).
            /// </summary>
            public static Vector3D Divide(double s, Vector3D v)
            {
                return new Vector3D(s / v.X, s / v.Y, s / v.Z);
            }

            public static void Divide(Vector3D u, Vector3D v, ref Vector3D w)
            {
                w.X = u.X / v.X;
                w.Y = u.Y / v.Y;
                w.Z = u.Z / v.Z;
            }

            public static void Divide(Vector3D u, double s, ref Vector3D v)
            {
                v.X = u.X / s;
                v.Y = u.Y / s;
                v.Z = u.Z / s;
            }

            public static void Divide(double s, Vector3D u, ref Vector3D v)
            {
                v.X = s / u.X;
                v.Y = s / u.Y;
                v.Z = s / u.Z;
            }

            /// <summary>
            /// Scales every component; Multiply(v, -1) gives the same result as Negate(v).
            /// </summary>
            public static Vector3D Multiply(Vector3D u, double s)
            {
                return new Vector3D(u.X * s, u.Y * s, u.Z * s);
            }

            public static void Multiply(Vector3D u, double s, ref Vector3D v)
            {
                v.X = u.X * s;
                v.Y = u.Y * s;
                v.Z = u.Z * s;
            }

            public static double DotProduct(Vector3D u, Vector3D v)
            {
                return ((u.X * v.X) + (u.Y * v.Y) + (u.Z * v.Z));
            }

            /// <summary>
            /// Right-handed cross product: XAxis × YAxis gives ZAxis. The result is perpendicular
            /// to both inputs and is zero for parallel inputs.
            /// </summary>
            public static Vector3D CrossProduct(Vector3D u, Vector3D v)
            {
                return new Vector3D(u.Y * v.Z - u.Z * v.Y, u.Z * v.X - u.X * v.Z, u.X * v.Y - u.Y * v.X);
            }

            public static void CrossProduct(Vector3D u, Vector3D v, ref Vector3D w)
            {
                w.X = u.Y * v.Z - u.Z * v.Y;
                w.Y = u.Z * v.X - u.X * v.Z;
                w.Z = u.X * v.Y - u.Y * v.X;
            }

            public static Vector3D Negate(Vector3D v)
            {
                return new Vector3D(-v.X, -v.Y, -v.Z);
            }

            public static bool ApproxEqual(Vector3D v, Vector3D u)
            {
                return ApproxEqual(v, u, EpsilonD);
            }

            /// <summary>
            /// Tests each component separately against an absolute tolerance (a box test, not a
            /// distance): (0,0,0) and (0.1,0.1,0.1) count as equal at tolerance 0.1 although they
            /// are about 0.17 apart.
            /// </summary>
            public static bool ApproxEqual(Vector3D v, Vector3D u, double tolerance)
            {
                return (((Math.Abs(v.Y - u.Y) <= tolerance) && (Math.Abs(v.X - u.X) <= tolerance)) &&
                    (Math.Abs(v.Z - u.Z) <= tolerance));
            }

            /// <summary>
            /// Returns radians in 0..π from the normalized dot product, e.g. XAxis and YAxis give
            /// π/2. If either vector has zero length the quotient is NaN, and so is the result.
            /// </summary>
            public static double Angle(Vector3D u, Vector3D v)
            {
                return Math.Acos(DotProduct(u, v) / (u.GetLength() * v.GetLength()));
            }
            #endregion

            #region  Methods

            public void Set(double x, double y, double z)
            {
                _x = x;
                _y = y;
                _z = z;
            }

            public void Set(Vector3D vector)
            {
                this._x = vector._x;
                this._y = vector._y;
                this._z = vector._z;
            }

            /// <summary>
            /// Divides by the Euclidean length in place, e.g. (3,4,0) becomes (0.6,0.8,0). Only an
            /// exactly zero length throws, so tiny non-zero vectors are still scaled up.
            /// </summary>
            public void Normalize()
            {
                double length = GetLength();
                if (length == 0)
                {
                    throw new DivideByZeroException("Trying to normalize a vector with length of zero.");
                }
                this._x /= length;
                this._y /= length;
                this._z /= length;
            }

            /// <summary>
            /// Normalizes a copy so this vector stays unchanged; a zero vector throws the same
            /// DivideByZeroException.
            /// </summary>
            public Vector3D GetUnit()
            {
                Vector3D result = new Vector3D(this);
                result.Normalize();
                return result;
            }

            public double GetLength()
            {
                return Math.Sqrt(this._x * this._x + this._y * this._y + this._z * this._z);
            }

            /// <summary>
            /// Skips the square root: (3,4,0) gives 25 where GetLength gives 5.
            /// </summary>
            public double GetLengthSquared()
            {
                return this._x * this._x + this._y * this._y + this._z * this._z;
            }

            /// <summary>
            /// Snaps each component to exactly 0 when it is strictly closer to 0 than tolerance.
            /// With tolerance 1e-9, 6e-17 (the cosine of π/2) becomes 0 and 1e-6 is kept.
            /// </summary>
            public void ClampZero(double tolerance)
            {
                this._x = Clamp(this._x, 0, tolerance);
                this._y = Clamp(this._y, 0, tolerance);
                this._z = Clamp(this._z, 0, tolerance);
            }

            /// <summary>
            /// Same snapping, with EpsilonD as the tolerance.
            /// </summary>
            public void ClampZero()
            {
                this._x = Clamp(this._x, 0);
                this._y = Clamp(this._y, 0);
                this._z = Clamp(this._z, 0);
            }

            /// <summary>
            /// Absolute per-component test against EpsilonD, so a vector of length 1e-10 does not
            /// count as zero here.
            /// </summary>
            public bool IsZero()
            {
                return ApproxZero(this.X) && ApproxZero(this.Y) && ApproxZero(this.Z);
            }

            public bool IsNotZero()
            {
                return !(this.IsZero());
            }

            /// <summary>
            /// Converts each component on its own, treating the vector as a triple of angles.
            /// </summary>
            public Vector3D DegreeToRadian()
            {
                return new Vector3D(Structure.GeometricUtilities.DegreeToRadian(this._x),
                                        Structure.GeometricUtilities.DegreeToRadian(this._y),
                                        Structure.GeometricUtilities.DegreeToRadian(this._z));
            }

            public Vector3D RadianToDegree()
            {
                return new Vector3D(Structure.GeometricUtilities.RadianToDegree(this._x),
                                        Structure.GeometricUtilities.RadianToDegree(this._y),
                                        Structure.GeometricUtilities.RadianToDegree(this._z));
            }
            #endregion

            #region  Overriden methods

            /// <summary>
            /// XOR is order-insensitive, so permuted vectors such as (1,2,3) and (2,1,3) get the
            /// same hash.
            /// </summary>
            public override int GetHashCode()
            {
                return this._x.GetHashCode() ^ this._y.GetHashCode() ^ this._z.GetHashCode();
            }

            /// <summary>
            /// Only a boxed Vector3D can match; any other type, and null, gives false.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is Vector3D)
                {
                    Vector3D vector = (Vector3D)obj;

                    return (this._x == vector.X && this._y == vector.Y && this._z == vector.Z);
                }

                return false;
            }

            public override string ToString()
            {
                return string.Format("({0}, {1}, {2})", this._x, this._y, this._z);
            }
            #endregion

            #region  Operators

            /// <summary>
            /// object.Equals boxes both operands and ends in the overridden Equals, so == is the
            /// same exact comparison.
            /// </summary>
            public static bool operator ==(Vector3D u, Vector3D v)
            {
                return object.Equals(u, v);
            }

            public static bool operator !=(Vector3D u, Vector3D v)
            {
                return !object.Equals(u, v);
            }

            /// <summary>
            /// These operators need the relation on all three components, so they do not form a
            /// total order: for (1,5,0) and (2,3,0), u &lt; v and u &gt;= v are both false.
            /// </summary>
            public static bool operator >(Vector3D u, Vector3D v)
            {
                return u._x > v._x && u._y > v._y && u._z > v._z;
            }

            public static bool operator <(Vector3D u, Vector3D v)
            {
                return u._x < v._x && u._y < v._y && u._z < v._z;
            }

            public static bool operator >=(Vector3D u, Vector3D v)
            {
                return u._x >= v._x && u._y >= v._y && u._z >= v._z;
            }

            public static bool operator <=(Vector3D u, Vector3D v)
            {
                return u._x <= v._x && u._y <= v._y && u._z <= v._z;
            }

            public static Vector3D operator -(Vector3D v)
            {
                return Negate(v);
            }

            public static Vector3D operator +(Vector3D u, Vector3D v)
            {
                return Add(u, v);
            }

            public static Vector3D operator +(Vector3D v, double s)
            {
                return Add(v, s);
            }

            public static Vector3D operator +(double s, Vector3D v)
            {
                return Add(v, s);
            }

            public static Vector3D operator -(Vector3D u, Vector3D v)
            {
                return Subtract(u, v);
            }

            public static Vector3D operator -(Vector3D v, double s)
            {
                return Subtract(v, s);
            }

            public static Vector3D operator -(double s, Vector3D v)
            {
                return Subtract(s, v);
            }

            public static Vector3D operator *(Vector3D v, double s)
            {
                return Multiply(v, s);
            }

            public static Vector3D operator *(double s, Vector3D v)
            {
                return Multiply(v, s);
            }

            /// <summary>
            /// Vector times vector is the dot product, the same value DotProduct returns.
            /// </summary>
            public static double operator *(Vector3D u, Vector3D v)
            {
                return ((u.X * v.X) + (u.Y * v.Y) + (u.Z * v.Z));
            }

            public static Vector3D operator /(Vector3D v, double s)
            {
                return Divide(v, s);
            }

            public static Vector3D operator /(double s, Vector3D v)
            {
                return Divide(s, v);
            }

            /// <summary>
            /// % is the cross product and is not commutative: u % v equals -(v % u).
            /// </summary>
            public static Vector3D operator %(Vector3D u, Vector3D v)
            {
                return CrossProduct(u, v);
            }

            /// <summary>
            /// Indices 0, 1 and 2 map to X, Y and Z; any other index throws
            /// IndexOutOfRangeException.
            /// </summary>
            public double this[int index]
            {
                get
                {
                    switch (index)
                    {
                        case 0: return this._x;
                        case 1: return this._y;
                        case 2: return this._z;
                        default: throw new IndexOutOfRangeException();
                    }
                }

                set
                {
                    switch (index)
                    {
                        case 0: this._x = value; break;
                        case 1: this._y = value; break;
                        case 2: this._z = value; break;
                        default: throw new IndexOutOfRangeException();
                    }
                }
            }

            /// <summary>
            /// Returns a new three-element array [X, Y, Z] that does not share storage with the
            /// vector.
            /// </summary>
            public static explicit operator double[](Vector3D v)
            {
                double[] coordinates = new double[3];
                coordinates[0] = v.X;
                coordinates[1] = v.Y;
                coordinates[2] = v.Z;

                return coordinates;
            }
            #endregion
        }

        #region Matrix44

        /// <summary>
        /// 4x4 homogeneous transform stored as [row, column]. Points are treated as column vectors,
        /// so translation lives in column 3, and in a product A * B the transform B reaches a point
        /// first.
        /// </summary>
        public class Matrix44
        {
            /// <summary>
            /// readonly fixes only the array reference; the entries still change through the
            /// indexer and the Set methods.
            /// </summary>
            private readonly double[,] _elements;

            /// <summary>
            /// Starts as the identity matrix.
            /// </summary>
            public Matrix44()
            {
                this._elements = new double[4, 4];
                this._elements[0, 0] = 1;
                this._elements[1, 1] = 1;
                this._elements[2, 2] = 1;
                this._elements[3, 3] = 1;
            }

            /// <summary>
            /// Reads values column by column: values[0..3] fill column 0, so a translation
            /// (tx,ty,tz) is read from indices 12, 13 and 14. At least 16 entries are needed.
            /// StoreGLMat writes the same layout, so the two round-trip.
            /// </summary>
            public Matrix44(double[] values)
            {
                this._elements = new double[4, 4];

                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        this._elements[i, j] = values[j * 4 + i];
                    }
                }
            }

            /// <summary>
            /// Allocates its own array and then copies, so later edits to other do not reach this
            /// matrix.
            /// </summary>
            public Matrix44(Matrix44 other)
            {
                this._elements = new double[4, 4];
                this.Set(other);
            }

            public void Set(Matrix44 other)
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        this._elements[i, j] = other[i, j];
                    }
                }
            }

            /// <summary>
            /// Row i, column j, each 0..3; indices outside that range throw from the array.
            /// </summary>
            public double this[int i, int j]
            {
                get { return this._elements[i, j]; }
                set { this._elements[i, j] = value; }
            }

            public void SetUnity()
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        this._elements[i, j] = (i == j) ? 1 : 0;
                    }
                }
            }

            /// <summary>
            /// Exact comparison, so a product of rotations that should cancel out can still fail
            /// this test because of rounding.
            /// </summary>
            public bool IsUnity()
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (this._elements[i, j] != ((i == j) ? 1 : 0))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Resets to identity first, which discards any earlier rotation or scale. x, y and z
            /// go into column 3, so operator* moves the point (0,0,0) to (x,y,z).
            /// </summary>
            public void SetTranslation(double x, double y, double z)
            {
                this.SetUnity();

                this._elements[0, 3] = x;
                this._elements[1, 3] = y;
                this._elements[2, 3] = z;
            }

            public void SetTranslation(Vector3D offset)
            {
                this.SetTranslation(offset.X, offset.Y, offset.Z);
            }

            /// <summary>
            /// Also resets first and then sets a diagonal scale, e.g. SetScale(2,1,1) maps (1,1,1)
            /// to (2,1,1).
            /// </summary>
            public void SetScale(double x, double y, double z)
            {
                this.SetUnity();

                this._elements[0, 0] = x;
                this._elements[1, 1] = y;
                this._elements[2, 2] = z;
            }

            public void SetScale(Vector3D factor)
            {
                this.SetScale(factor.X, factor.Y, factor.Z);
            }

            /// <summary>
            /// Replaces this matrix with a rotation by phi radians about the line through origin
            /// along axis. The rot block is the axis-angle (Rodrigues) form, which is derived for a
            /// unit-length axis, so callers such as RotateZRXRY normalize the axis first.
            /// </summary>
            public void SetArbRot(Vector3D origin, Vector3D axis, double phi)
            {
                Matrix44 move = new Matrix44();
                move.SetTranslation(origin);

                Matrix44 nmove = new Matrix44();
                nmove.SetTranslation(-origin);

                double cosPhi = Math.Cos(phi);
                double sinPhi = Math.Sin(phi);

                double x = axis.X;
                double y = axis.Y;
                double z = axis.Z;

                double x2 = x * x;
                double y2 = y * y;
                double z2 = z * z;

                double oneCosPhi = 1 - cosPhi;

                // Example: axis (0,0,1) with phi = π/2 gives rot[0,1] = -1 and rot[1,0] = 1 (up to
                // rounding), so (1,0,0) turns to (0,1,0), counterclockwise as seen from the axis
                // tip.
                Matrix44 rot = new Matrix44();

                rot[0, 0] = x2 + cosPhi * (1 - x2);
                rot[0, 1] = x * y * oneCosPhi - z * sinPhi;
                rot[0, 2] = z * x * oneCosPhi + y * sinPhi;
                rot[0, 3] = 0;

                rot[1, 0] = x * y * oneCosPhi + z * sinPhi;
                rot[1, 1] = y2 + cosPhi * (1 - y2);
                rot[1, 2] = y * z * oneCosPhi - x * sinPhi;
                rot[1, 3] = 0;

                rot[2, 0] = z * x * oneCosPhi - y * sinPhi;
                rot[2, 1] = y * z * oneCosPhi + x * sinPhi;
                rot[2, 2] = z2 + cosPhi * (1 - z2);
                rot[2, 3] = 0;

                rot[3, 0] = 0;
                rot[3, 1] = 0;
                rot[3, 2] = 0;
                rot[3, 3] = 1;

                // nmove is the rightmost factor, so a point is first shifted by -origin, then
                // rotated, then shifted back by move.
                this.Set(move * rot * nmove);
            }

            /// <summary>
            /// Right-handed rotation about X by phi radians; like the other Set methods it discards
            /// the previous content. π/2 maps (0,1,0) to (0,0,1).
            /// </summary>
            public void SetRotx(double phi)
            {
                this.SetUnity();

                double sinPhi = Math.Sin(phi);
                double cosPhi = Math.Cos(phi);

                this._elements[1, 1] = cosPhi;
                this._elements[1, 2] = -sinPhi;
                this._elements[2, 1] = sinPhi;
                this._elements[2, 2] = cosPhi;
            }

            /// <summary>
            /// The +sin sits at [0,2], so π/2 maps (0,0,1) to (1,0,0), a right-handed turn about Y.
            /// </summary>
            public void SetRoty(double phi)
            {
                this.SetUnity();

                double sinPhi = Math.Sin(phi);
                double cosPhi = Math.Cos(phi);

                this._elements[0, 0] = cosPhi;
                this._elements[0, 2] = sinPhi;
                this._elements[2, 0] = -sinPhi;
                this._elements[2, 2] = cosPhi;
            }

            /// <summary>
            /// π/2 maps (1,0,0) to (0,1,0).
            /// </summary>
            public void SetRotz(double phi)
            {
                this.SetUnity();

                double sinPhi = Math.Sin(phi);
                double cosPhi = Math.Cos(phi);

                this._elements[0, 0] = cosPhi;
                this._elements[0, 1] = -sinPhi;
                this._elements[1, 0] = sinPhi;
                this._elements[1, 1] = cosPhi;
            }

            /// <summary>
            /// Builds intrinsic rotations: rotz about the fixed Z axis, then rotx about X as
            /// already turned by rotz, then roty about Y as turned by both. The parameters come in
            /// X, Y, Z order while the rotations are applied Z, X, Y, and mat_rotz is rightmost in
            /// the product so it reaches a point first.
            /// </summary>
            public void SetRotZRXRY(double rotx, double roty, double rotz)
            {
                // The default struct constructor yields (0,0,0), so every rotation passes through
                // the origin.
                Vector3D zero = new Vector3D();
                Vector3D xAxis = new Vector3D(1, 0, 0);
                Vector3D yAxis = new Vector3D(0, 1, 0);

                Matrix44 mat_rotz = new Matrix44();
                mat_rotz.SetRotz(rotz);

                // A pure rotation keeps unit length up to rounding, so the turned axes can go
                // straight into SetArbRot.
                xAxis = mat_rotz * xAxis;
                yAxis = mat_rotz * yAxis;

                Matrix44 mat_rotx = new Matrix44();
                mat_rotx.SetArbRot(zero, xAxis, rotx);

                yAxis = mat_rotx * yAxis;

                Matrix44 mat_roty = new Matrix44();
                mat_roty.SetArbRot(zero, yAxis, roty);

                this.Set(mat_roty * mat_rotx * mat_rotz);
            }

            /// <summary>
            /// Writes all 16 entries, so no identity reset is needed. Columns 0 to 2 hold the x, y
            /// and z axes and column 3 the origin, so local coordinates (a,b,c) map to origin +
            /// a*xAxis + b*yAxis + c*zAxis. zAxis is x × y, which makes a right-handed frame when
            /// xAxis and yAxis are orthonormal.
            /// </summary>
            public void SetCoordTransform(Vector3D origin, Vector3D xAxis, Vector3D yAxis)
            {
                Vector3D zAxis = xAxis % yAxis;
                
                this._elements[0, 0] = xAxis.X;
                this._elements[1, 0] = xAxis.Y;
                this._elements[2, 0] = xAxis.Z;
                this._elements[3, 0] = 0;

                this._elements[0, 1] = yAxis.X;
                this._elements[1, 1] = yAxis.Y;
                this._elements[2, 1] = yAxis.Z;
                this._elements[3, 1] = 0;

                this._elements[0, 2] = zAxis.X;
                this._elements[1, 2] = zAxis.Y;
                this._elements[2, 2] = zAxis.Z;
                this._elements[3, 2] = 0;

                this._elements[0, 3] = origin.X;
                this._elements[1, 3] = origin.Y;
                this._elements[2, 3] = origin.Z;
                this._elements[3, 3] = 1;
            }

            /// <summary>
            /// Transposes in place. Swapping only when i &lt; j visits each off-diagonal pair once;
            /// swapping on both triangles would restore the original. For a pure rotation the
            /// transpose is also its inverse.
            /// </summary>
            public void Trans()
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (i < j)
                        {
                            double help = this._elements[i, j];
                            this._elements[i, j] = this._elements[j, i];
                            this._elements[j, i] = help;
                        }
                    }
                }
            }

            /// <summary>
            /// Inverts in place by Gauss-Jordan elimination with row pivoting, so the original
            /// contents are lost. Row swaps are recorded in temp and undone on the columns at the
            /// end.
            /// </summary>
            public void Inv()
            {
                int i, j, k;
                int[] temp = new int[4];

                // For column k, picks among rows k..3 the row whose entry in column k is largest
                // relative to the sum of absolute values in that row from column k on. Example:
                // rows starting (1, 100) and (2, 1) score 1/101 and 2/3, so the second row is
                // chosen even though 100 is the largest entry.
                for (k = 0; k < 4; k++)
                {
                    double max = 0;
                    temp[k] = -1;

                    for (i = k; i < 4; i++)
                    {
                        double sum = 0;

                        for (j = k; j < 4; j++)
                        {
                            sum += Math.Abs(this._elements[i, j]);
                        }

                        double val = Math.Abs(this._elements[i, k]) / sum;

                        if (val > max)
                        {
                            max = val;
                            temp[k] = i;
                        }
                    }

                    // Moves the chosen row into position k so the pivot sits on the diagonal.
                    if (temp[k] != k)
                    {
                        for (j = 0; j < 4; j++)
                        {
                            double help = this._elements[k, j];
                            this._elements[k, j] = this._elements[temp[k], j];
                            this._elements[temp[k], j] = help;
                        }
                    }

                    // Row k, apart from the pivot, is divided by -l and added into every other
                    // row; then column k is divided by l and the pivot becomes 1/l. After four
                    // passes the array holds the inverse of the row-permuted matrix; a single
                    // pivot of 4 alone would end as 0.25.
                    double l = this._elements[k, k];

                    for (j = 0; j < 4; j++)
                    {
                        if (j != k)
                        {
                            this._elements[k, j] = -this._elements[k, j] / l;

                            for (i = 0; i < 4; i++)
                            {
                                if (i != k)
                                {
                                    this._elements[i, j] += this._elements[i, k] * this._elements[k, j];
                                }
                            }
                        }
                    }

                    for (i = 0; i < 4; i++)
                    {
                        this._elements[i, k] /= l;
                    }

                    this._elements[k, k] = 1 / l;
                }

                // Inverting the row-permuted matrix yields the inverse with its columns permuted,
                // so the swaps are undone on columns in reverse order. The loop starts at k = 2
                // because in pass 3 only row 3 is a candidate, so a non-zero pivot there records
                // temp[3] = 3 and needs no swap.
                for (k = 3 - 1; k >= 0; k--)
                {
                    if (temp[k] != k)
                    {
                        for (i = 0; i < 4; i++)
                        {
                            double help = this._elements[i, k];
                            this._elements[i, k] = this._elements[i, temp[k]];
                            this._elements[i, temp[k]] = help;
                        }
                    }
                }
            }

            #region  Static methods

            /// <summary>
            /// Row-by-column product. result starts as identity, but every entry is overwritten.
            /// </summary>
            public static Matrix44 operator *(Matrix44 first, Matrix44 second)
            {
                Matrix44 result = new Matrix44();

                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        double dot = 0;

                        for (int k = 0; k < 4; k++)
                        {
                            dot += (first[i, k] * second[k, j]);
                        }

                        result[i, j] = dot;
                    }
                }

                return result;
            }

            /// <summary>
            /// Treats p3d as a point with w = 1, so translation applies. w is row 3 times
            /// (x,y,z,1), and the result is divided by it unless it is exactly 1; for matrices
            /// whose row 3 is (0,0,0,1) no division happens. SetTranslation(1,2,3) maps (0,0,0) to
            /// (1,2,3).
            /// </summary>
            public static Vector3D operator *(Matrix44 m, Vector3D p3d)
            {
                double x = m[0, 0] * p3d.X + m[0, 1] * p3d.Y + m[0, 2] * p3d.Z + m[0, 3];
                double y = m[1, 0] * p3d.X + m[1, 1] * p3d.Y + m[1, 2] * p3d.Z + m[1, 3];
                double z = m[2, 0] * p3d.X + m[2, 1] * p3d.Y + m[2, 2] * p3d.Z + m[2, 3];
                double w = m[3, 0] * p3d.X + m[3, 1] * p3d.Y + m[3, 2] * p3d.Z + m[3, 3];

                if (w != 1)
                {
                    x /= w;
                    y /= w;
                    z /= w;
                }

                return new Vector3D(x, y, z);
            }

            /// <summary>
            /// Uses only the upper-left 3x3 block, treating p3d as a direction: translation and row
            /// 3 are ignored. With SetTranslation(1,2,3) it maps (0,0,0) to (0,0,0), unlike
            /// operator*.
            /// </summary>
            public Vector3D MultVec(Vector3D p3d)
            {
                double x = this._elements[0, 0] * p3d.X + this._elements[0, 1] * p3d.Y + this._elements[0, 2] * p3d.Z;
                double y = this._elements[1, 0] * p3d.X + this._elements[1, 1] * p3d.Y + this._elements[1, 2] * p3d.Z;
                double z = this._elements[2, 0] * p3d.X + this._elements[2, 1] * p3d.Y + this._elements[2, 2] * p3d.Z;

                return new Vector3D(x, y, z);
            }

            /// <summary>
            /// Flattens column by column: array[i*4+j] is element [j,i], so translation lands at
            /// indices 12 to 14, the layout the double[] constructor reads. The array length
            /// ShapeConeZ is 16, one slot per entry.
            /// </summary>
            public double[] StoreGLMat()
            {
                double[] array = new double[ShapeConeZ];

                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        array[i * 4 + j] = this._elements[j, i];
                    }
                }

                return array;
            }

            /// <summary>
            /// Same column-major order as StoreGLMat, with each entry narrowed to float, which
            /// keeps about seven significant digits.
            /// </summary>
            public float[] StoreDirectXMat()
            {
                float[] array = new float[ShapeConeZ];

                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        array[i * 4 + j] = (float)this._elements[j, i];
                    }
                }

                return array;
            }
            #endregion
        }
        #endregion

        #region Conversion

        /// <summary>
        /// e.g. 180 gives π and 90 gives about 1.5708.
        /// </summary>
        public static double DegreeToRadian(double deg)
        {
            return deg * System.Math.PI / 180;
        }

        /// <summary>
        /// e.g. π gives 180.
        /// </summary>
        public static double RadianToDegree(double rad)
        {
            return rad * 180 / System.Math.PI;
        }
        #endregion

        /// <summary>
        /// Checks a length × width rectangle centred at the leo position, lying in the given plane
        /// and rotated by leoRotX/Y/Z degrees, against a diWidth × diLength × diHeight box centred
        /// at the coordinate origin. diWidth is passed as FitsInto's X size and diLength as its Y
        /// size. The centre is tested first, then each rotated corner, and any point outside
        /// returns false.
        /// </summary>
        public static bool DoesLeoFitIntoDataItem(double diLength, double diWidth, double diHeight, double leoPosX, double leoPosY, double leoPosZ, double leoRotX, double leoRotY, double leoRotZ, double length, double width, Planes plane)
        {
            List<Vector3D> points;

            Vector3D center = new Vector3D(leoPosX, leoPosY, leoPosZ);
            // points holds only the four corners; the centre is kept in its own variable.
            LeoToPoints(center, length, width, plane, out points);

            if (!FitsInto(diWidth, diLength, diHeight, center))
            {
                return false;
            }

            // Rotation is skipped when all three angles are within EpsilonD of zero; RotateZRXRY
            // also skips each zero angle on its own.
            if (!(GeometricUtilities.ApproxZero(leoRotX) && GeometricUtilities.ApproxZero(leoRotY) && GeometricUtilities.ApproxZero(leoRotZ)))
            {
                // Angles arrive in degrees and are converted. The rotation is about the rectangle
                // centre, so the centre itself stays put.
                RotateZRXRY(center, GeometricUtilities.DegreeToRadian(leoRotX), GeometricUtilities.DegreeToRadian(leoRotY), GeometricUtilities.DegreeToRadian(leoRotZ), points);
            }

            foreach (Vector3D point in points)
            {
                if (!FitsInto(diWidth, diLength, diHeight, point))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Checks leo's light-emitting surface against item. The item's X and Y extents are centred
        /// at its displacement, while its Z extent runs from that displacement up by SizeZ, and
        /// every range is widened by 0.5 percent of the item's smallest side. The centre is checked
        /// before rotation and the corners after it.
        /// </summary>
        public static bool DoesLeoFitIntoDataItem(LEO leo, DataItem item)
        {
            List<Vector3D> points;

            LeoToPoints(leo, out points);

            // LeoToPoints(LEO) puts the surface origin at index 0 and four corners after it;
            // removing index 0 leaves only the corners to rotate.
            Vector3D center = points[0];
            points.RemoveAt(0);

            // Example: sizes 100, 40 and 60 give a tolerance of 40 * 0.005 = 0.2.
            double tolerance = System.Math.Min(System.Math.Min(item.Geo.SizeX, item.Geo.SizeY), item.Geo.SizeZ) * _toleranceFactor;

            // A null Mod counts as zero displacement on that axis.
            GeometricUtilities.Vector3D diPos = new GeometricUtilities.Vector3D();
            diPos.X = item.Geo.ModX == null ? 0 : item.Geo.ModX.Displacement;
            diPos.Y = item.Geo.ModY == null ? 0 : item.Geo.ModY.Displacement;
            diPos.Z = item.Geo.ModZ == null ? 0 : item.Geo.ModZ.Displacement;

            double tolx, toly;
            double bBoxMin = -tolerance;
            // Z is a one-sided span above the item position: SizeZ 60 with tolerance 0.2 accepts
            // relative Z from -0.2 to 60.2.
            double bBoxMax = item.Geo.SizeZ + tolerance;

            // Shape3D selects the lateral half-extents, each widened by tolerance. With sizes 100,
            // 40, 60: ShapeConeX gives tolx 50.2 and toly max(40,60)/2 + 0.2 = 30.2; ShapeConeZ
            // gives 50.2 for both; any unlisted value gives tolx 50.2 and toly 20.2.
            switch (item.Geo.Shape3D)
            {
                case ShapeConeX:
                    tolx = item.Geo.SizeX / 2 + tolerance;
                    toly = System.Math.Max(item.Geo.SizeY, item.Geo.SizeZ) / 2 + tolerance;
                    break;
                case ShapeConeY:
                    toly = item.Geo.SizeY / 2 + tolerance;
                    tolx = System.Math.Max(item.Geo.SizeX, item.Geo.SizeZ) / 2 + tolerance;
                    break;
                case ShapeConeZ:
                    tolx = System.Math.Max(item.Geo.SizeY, item.Geo.SizeX) / 2 + tolerance;
                    toly = tolx;
                    break;
                default:
                    tolx = item.Geo.SizeX / 2 + tolerance;
                    toly = item.Geo.SizeY / 2 + tolerance;
                    break;
            }
            

            if (System.Math.Abs(center.X - diPos.X) > tolx)
                return false;
            if (System.Math.Abs(center.Y - diPos.Y) > toly)
                return false;
            if (center.Z - diPos.Z < bBoxMin || center.Z - diPos.Z > bBoxMax)
                return false;
            
            double rotX, rotY, rotZ;

            // BasicAngle values are in degrees, and a null Mod counts as 0. RotateZRXRY skips
            // near-zero angles itself, so no extra guard is needed here.
            rotX = leo.LightEmittingSurface.ModX != null ? leo.LightEmittingSurface.ModX.BasicAngle : 0;
            rotY = leo.LightEmittingSurface.ModY != null ? leo.LightEmittingSurface.ModY.BasicAngle : 0;
            rotZ = leo.LightEmittingSurface.ModZ != null ? leo.LightEmittingSurface.ModZ.BasicAngle : 0;

            RotateZRXRY(center, GeometricUtilities.DegreeToRadian(rotX), GeometricUtilities.DegreeToRadian(rotY), GeometricUtilities.DegreeToRadian(rotZ), points);
            
            // Applies the same three range tests used for the centre to each rotated corner; the
            // first failure returns false.
            foreach (Vector3D point in points)
            {
                if (System.Math.Abs(point.X - diPos.X) > tolx)
                    return false;
                if (System.Math.Abs(point.Y - diPos.Y) > toly)
                    return false;
                if (point.Z - diPos.Z < bBoxMin || point.Z - diPos.Z > bBoxMax)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the surface origin from the Mod displacements (null gives 0), followed by four
        /// corners of a rectangle made from half of SizeX, SizeY and SizeZ. Callers rely on the
        /// origin being at index 0.
        /// </summary>
        private static void LeoToPoints(LEO leo, out List<Vector3D> points)
        {
            points = new List<Vector3D>();

            Vector3D origin = new Vector3D();
            origin.X = leo.LightEmittingSurface.ModX != null ? leo.LightEmittingSurface.ModX.Displacement : 0;
            origin.Y = leo.LightEmittingSurface.ModY != null ? leo.LightEmittingSurface.ModY.Displacement : 0;
            origin.Z = leo.LightEmittingSurface.ModZ != null ? leo.LightEmittingSurface.ModZ.Displacement : 0;
            points.Add(origin);

            double w = leo.LightEmittingSurface.SizeX / 2;
            double h = leo.LightEmittingSurface.SizeY / 2;
            double d = leo.LightEmittingSurface.SizeZ / 2;

            // The branch depends on which half-size is exactly 0: zero SizeX gives a rectangle
            // spanning Y and Z, otherwise zero SizeY gives one spanning X and Z. In every other
            // case the rectangle spans X and Y at the origin's Z, and d is not used even when
            // non-zero. The corners go around the rectangle in order.
            if (w == 0)
            {// Width is 0, therefore the flat points are the x-plane points
                points.Add(new Vector3D(origin.X, origin.Y - h, origin.Z - d));
                points.Add(new Vector3D(origin.X, origin.Y - h, origin.Z + d));
                points.Add(new Vector3D(origin.X, origin.Y + h, origin.Z + d));
                points.Add(new Vector3D(origin.X, origin.Y + h, origin.Z - d));
            }
            else if (h == 0)
            {// Height is 0, therefore the flat points are the y-plane points
                points.Add(new Vector3D(origin.X - w, origin.Y, origin.Z - d));
                points.Add(new Vector3D(origin.X - w, origin.Y, origin.Z + d));
                points.Add(new Vector3D(origin.X + w, origin.Y, origin.Z + d));
                points.Add(new Vector3D(origin.X + w, origin.Y, origin.Z - d));
            }
            else
            {// Depth is 0, therefore the flat points are the z-plane points
                points.Add(new Vector3D(origin.X - w, origin.Y - h, origin.Z));
                points.Add(new Vector3D(origin.X - w, origin.Y + h, origin.Z));
                points.Add(new Vector3D(origin.X + w, origin.Y + h, origin.Z));
                points.Add(new Vector3D(origin.X + w, origin.Y - h, origin.Z));
            }
        }

        /// <summary>
        /// Returns destValue when value is strictly closer to it than tolerance, otherwise value
        /// unchanged. Clamp(0.0004, 0, 0.001) gives 0, but Clamp(0.001, 0, 0.001) gives 0.001.
        /// </summary>
        private static double Clamp(double value, double destValue, double tolerance)
        {
            if (tolerance > Math.Abs(value - destValue))
            {
                return destValue;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Same snapping, with EpsilonD as the tolerance.
        /// </summary>
        private static double Clamp(double value, double destValue)
        {
            if (EpsilonD > Math.Abs(value - destValue))
            {
                return destValue;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Inclusive test, so EpsilonD itself counts as zero, whereas Clamp uses a strict
        /// comparison.
        /// </summary>
        private static bool ApproxZero(double a)
        {
            return Math.Abs(a) <= EpsilonD;
        }

        /// <summary>
        /// Builds one arbitrary-axis rotation about center and applies it to every point as a
        /// position, translation included. The list holds struct copies, so each result has to be
        /// written back by index.
        /// </summary>
        private static void Rotate(Vector3D center, Vector3D axis, double angle, List<Vector3D> points)
        {
            Matrix44 mat = new Matrix44();
            mat.SetArbRot(center, axis, angle);

            for (int i = 0; i < points.Count; i++)
            {
                points[i] = mat * points[i];
            }
        }

        /// <summary>
        /// Writes the rotated position back through ref. With Vector3D.Zero as center it rotates a
        /// direction vector, which is how RotateZRXRY turns its axes.
        /// </summary>
        private static void Rotate(Vector3D center, Vector3D axis, double angle, ref Vector3D point)
        {
            Matrix44 mat = new Matrix44();
            mat.SetArbRot(center, axis, angle);

            point = mat * point;
        }

        /// <summary>
        /// Runs the same Z, then local X, then local Y sequence as Matrix44.SetRotZRXRY, but
        /// directly on the points, about center. Angles are in radians, and any angle within
        /// EpsilonD of zero is skipped. Each axis is turned by the earlier rotations and
        /// renormalized before use, because SetArbRot expects a unit axis.
        /// </summary>
        private static void RotateZRXRY(Vector3D center, double rotX, double rotY, double rotZ, List<Vector3D> points)
        {
            // These are copies of the static axes, so the changes below leave XAxis and YAxis
            // themselves intact.
            Vector3D xAxis = Vector3D.XAxis;
            Vector3D yAxis = Vector3D.YAxis;

            if (!ApproxZero(rotZ))
            {
                // Rotate around local z-axis;
                Rotate(center, Vector3D.ZAxis, rotZ, points);
                // xAxis and yAxis follow the Z turn, so the later rotations use the rotated frame.
                // Rotating about Vector3D.Zero treats them as directions.
                Rotate(Vector3D.Zero, Vector3D.ZAxis, rotZ, ref xAxis);
                Rotate(Vector3D.Zero, Vector3D.ZAxis, rotZ, ref yAxis);
                xAxis.Normalize();
                yAxis.Normalize();
            }


            if (!ApproxZero(rotX))
            {
                // Rotate around local x-axis;
                Rotate(center, xAxis, rotX, points);
                // Only yAxis has to follow the X turn, since rotating about xAxis leaves xAxis
                // unchanged.
                Rotate(Vector3D.Zero, xAxis, rotX, ref yAxis);
                yAxis.Normalize();
            }

            if (!ApproxZero(rotY))
            {
                // Rotate arount local y-axis;
                Rotate(center, yAxis, rotY, points);
            }
        }

        /// <summary>
        /// Builds four corners of a width × length rectangle centred at center in the given plane.
        /// For i = 0..3 the pair (sign1, sign2) runs (-,-), (+,-), (+,+), (-,+), so the corners go
        /// around the rectangle. Width lies along sign1's axis and length along sign2's: in YZ
        /// length is along Y and width along Z; in XZ width is along X and length along Z; in XY
        /// width is along X and length along Y.
        /// </summary>
        private static void LeoToPoints(Vector3D center, double length, double width, Planes plane, out List<Vector3D> points)
        {
            points = new List<Vector3D>();

            double w = width / 2;
            double h = length / 2;
            for (int i = 0; i < 4; i++)
            {
                int sign1 = 1;
                int sign2 = -1;
                if (i > 1)
                {
                    sign2 = 1;
                }
                // i % 3 == 0 holds for i = 0 and i = 3, which gives sign1 = -1 for those two
                // corners.
                if ((i % 3) == 0)
                {
                    sign1 = -1;
                }

                Vector3D point = new Vector3D();
                switch (plane)
                {
                    case Planes.YZ:
                        point.X = center.X;
                        point.Y = center.Y + sign2 * h;
                        point.Z = center.Z + sign1 * w;
                        break;
                    case Planes.XZ:
                        point.X = center.X + sign1 * w;
                        point.Y = center.Y;
                        point.Z = center.Z + sign2 * h;
                        break;
                    case Planes.XY:
                        point.X = center.X + sign1 * w;
                        point.Y = center.Y + sign2 * h;
                        point.Z = center.Z;
                        break;
                    // Any other plane value puts the point at (0,0,0), not at center.
                    default:
                        point.X = 0;
                        point.Y = 0;
                        point.Z = 0;
                        break;
                }

                points.Add(point);
            }

        }

        /// <summary>
        /// Tests a point against a box centred at the coordinate origin, with half-extents widened
        /// by 0.5 percent of the smallest side; the bounds are inclusive. Sizes 10, 20, 30 give
        /// tolerance 0.05 and bounds ±5.05, ±10.05, ±15.05, so (5.05, 0, 0) fits and (5.06, 0, 0)
        /// does not.
        /// </summary>
        private static bool FitsInto(double boxSizeX, double boxSizeY, double boxSizeZ, Vector3D point)
        {
            double tolerance = System.Math.Min(System.Math.Min(boxSizeX, boxSizeY), boxSizeZ) * _toleranceFactor;
            double boundsX = boxSizeX / 2 + tolerance;
            double boundsY = boxSizeY / 2 + tolerance;
            double boundsZ = boxSizeZ / 2 + tolerance;

            if (point.X >= -boundsX && point.X <= boundsX &&
                point.Y >= -boundsY && point.Y <= boundsY &&
                point.Z >= -boundsZ && point.Z <= boundsZ)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
