using System;
using System.Drawing;

namespace Finite_Automata_Builder.Drawer {
    /// <summary>
    /// Provides the plane geometry for arrowheads: where a line crosses a circle, and a triangle
    /// whose tip sits on that crossing.
    /// </summary>
    internal static class Geometry {
        /// <summary>
        /// Solves |p1 + t·(p2 − p1) − c|² = r² as a quadratic in t. t is not limited to 0..1, so
        /// the points may lie beyond the segment. For centre (0,0), r 1 and the line (−2,0)–(2,0):
        /// a=16, b=−16, c=3, det=64. That gives t 0.75 → (1,0) as intersection1 and t 0.25 → (−1,0)
        /// as intersection2, the one nearer point1.
        /// </summary>
        public static int FindLineCircleIntersections(float cx, float cy, float radius, PointF point1, PointF point2,
            out PointF intersection1, out PointF intersection2) {
            float t;

            var dx = point2.X - point1.X;
            var dy = point2.Y - point1.Y;

            var a = dx * dx + dy * dy;
            var b = 2 * (dx * (point1.X - cx) + dy * (point1.Y - cy));
            var c = (point1.X - cx) * (point1.X - cx) + (point1.Y - cy) * (point1.Y - cy) - radius * radius;

            var det = b * b - 4 * a * c;
            // Points that coincide (a near zero) or a negative discriminant give no intersections,
            // and both outputs are NaN.
            if (a <= 0.0000001 || det < 0) {
                intersection1 = new PointF(float.NaN, float.NaN);
                intersection2 = new PointF(float.NaN, float.NaN);
                return 0;
            }
            // A near-zero discriminant is treated as a tangent with a single point.
            if (Math.Abs(det) < 0.0000001) {
                t = -b / (2 * a);
                intersection1 = new PointF(point1.X + t * dx, point1.Y + t * dy);
                intersection2 = new PointF(float.NaN, float.NaN);
                return 1;
            }
            t = (float)((-b + Math.Sqrt(det)) / (2 * a));
            intersection1 = new PointF(point1.X + t * dx, point1.Y + t * dy);
            t = (float)((-b - Math.Sqrt(det)) / (2 * a));
            intersection2 = new PointF(point1.X + t * dx, point1.Y + t * dy);
            return 2;
        }

        /// <summary>
        /// The tip sits on the circle, and the base centre lies arrowSize back toward startPoint.
        /// The two corners lie arrowSize/√3 to either side of the base centre, which makes an
        /// equilateral triangle of height arrowSize.
        /// </summary>
        public static PointF[] GetArrowPoint(PointF startPoint, PointF circleIntersectionPoint, double arrowSize) {
            var result = new PointF[3];
            result[0] = circleIntersectionPoint;
            var line = new Line(startPoint, circleIntersectionPoint);

            PointF point;
            SetPoint(arrowSize, circleIntersectionPoint, startPoint, out point);

            var perpendicularLine = GetPerpendicularLine(point, line);
            SetPoints(perpendicularLine, arrowSize / Math.Sqrt(3), point, out result[1], out result[2]);
            return result;
        }

        /// <summary>
        /// Picks two far points 1000 units either side of startPoint along the given line, then
        /// steps distance toward each, giving one point on each side. A vertical line (B = 0) is
        /// handled by varying y.
        /// </summary>
        private static void SetPoints(Line line, double distance, PointF startPoint, out PointF point1, out PointF point2) {
            double x1, x2, y1, y2, value;
            if (line.B == 0) {
                x1 = x2 = startPoint.X;
                y1 = startPoint.Y - 1000;
                y2 = startPoint.Y + 1000;
            }
            else {
                x1 = startPoint.X - 1000;
                x2 = startPoint.X + 1000;
                y1 = GetY(line, x1, out value) ? value : startPoint.Y;
                y2 = GetY(line, x2, out value) ? value : startPoint.Y;
            }
            var p1 = new PointF((float)x1, (float)y1);
            var p2 = new PointF((float)x2, (float)y2);
            SetPoint(distance, startPoint, p1, out point1);
            SetPoint(distance, startPoint, p2, out point2);
        }

        /// <summary>
        /// Moves distance from startPoint along the unit direction toward endPoint.
        /// </summary>
        private static void SetPoint(double distance, PointF startPoint, PointF endPoint, out PointF point) {
            double x1 = startPoint.X;
            double y1 = startPoint.Y;
            double x2 = endPoint.X;
            double y2 = endPoint.Y;
            var lineSize = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
            var x = x1 + distance * (x2 - x1) / lineSize;
            var y = y1 + distance * (y2 - y1) / lineSize;
            point = new PointF((float)x, (float)y);
        }

        /// <summary>
        /// For Ax + By + C = 0, the line with normal (−B, A) is perpendicular. C is chosen so that
        /// the line passes through point.
        /// </summary>
        private static Line GetPerpendicularLine(PointF point, Line line) {
            var a = -line.B;
            var b = line.A;
            var c = point.X * line.B - point.Y * line.A;
            return new Line(a, b, c);
        }

        /// <summary>
        /// Solves the line equation for y. It returns false when B is near zero, where the line is
        /// vertical and y is not defined by x.
        /// </summary>
        private static bool GetY(Line line, double x, out double y) {
            if (Math.Abs(line.B) > 0.0000001) {
                y = (-line.A * x - line.C) / line.B;
                return true;
            }
            y = 0;
            return false;
        }

        private struct Line {
            public readonly double A;
            public readonly double B;
            public readonly double C;

            /// <summary>
            /// Both points satisfy Ax + By + C = 0 with these coefficients.
            /// </summary>
            public Line(PointF p1, PointF p2) {
                A = p1.Y - p2.Y;
                B = p2.X - p1.X;
                C = p1.X * p2.Y - p2.X * p1.Y;
            }

            public Line(double a, double b, double c) {
                A = a;
                B = b;
                C = c;
            }
        }
    }
}
