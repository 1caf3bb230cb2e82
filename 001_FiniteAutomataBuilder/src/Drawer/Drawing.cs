/*
 * Reads a text layout of an automaton graph from a file and paints it onto a PictureBox during its
 * Paint event. The constructor parses the header size, the "node" lines and the "edge" lines into
 * layout-unit objects, turning each y value upside down against the header height. Draw scales
 * everything by Multiplier and can transpose x and y. It resizes the picture box, then paints edge
 * curves, labels and arrowheads, and then paints the node circles over them. Arrowheads are placed
 * where an edge's last segments cross the child node's circle, using Geometry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Finite_Automata_Builder.Drawer {
    internal class Drawing {
        /// <summary>
        /// Pixels per layout unit: with 70, a node at layout x 2.5 is drawn at pixel 175.
        /// </summary>
        public double Multiplier = 70;
        public const double MultiplierRate = 1.25;
        /// <summary>
        /// A final state gets a second, inner circle at 80% of the node diameter.
        /// </summary>
        private const double FinalStateRate = 0.8;
        private const int AdditionalSpace = 10;
        /// <summary>
        /// The arrowhead length as a fraction of Multiplier: 0.1 × 70 gives 7 pixels.
        /// </summary>
        private const double ArrowSize = 0.1;

        private static readonly Pen NodePen = new Pen(Color.Black);
        private static readonly Pen EdgePen = new Pen(Color.Black);
        private static readonly Pen ArrowPen = new Pen(Color.Black);

        /// <summary>
        /// Node interiors are filled with the control background colour, which covers the edge ends
        /// that reach the node centres.
        /// </summary>
        private static readonly Brush TransparentBrush = new SolidBrush(SystemColors.Control);
        private static readonly Brush NodeBrush = new SolidBrush(Color.Black);
        private static readonly Brush EdgeBrush = new SolidBrush(Color.Black);
        private static readonly Brush ArrowBrush = new SolidBrush(Color.Black);

        private static readonly Font NodeFont = new Font("Consolas", 10);
        private static readonly Font EdgeFont = new Font("Arial", 10);

        private readonly bool _isInverted;

        private PointF _endPoint;
        private List<Node> _nodeList;
        private List<Edge> _edgeList;

        /// <summary>
        /// SetEndPoint must run first because node and edge parsing flip y against _endPoint.Y.
        /// SetNodes must run before SetEdges because edges look nodes up by id.
        /// </summary>
        public Drawing(string path, bool isInverted = true) {
            var lines = File.ReadAllLines(path);
            SetEndPoint(lines[0]);
            SetNodes(lines);
            SetEdges(lines);
            _isInverted = isInverted;
        }

        public void Draw(object sender, PaintEventArgs e) {
            var pictureBox = sender as PictureBox;

            var x = AdditionalSpace + Multiplier * _endPoint.X;
            var y = AdditionalSpace + Multiplier * _endPoint.Y;
            // When inverted, width and height swap along with every drawn point, so the picture
            // box fits the transposed drawing.
            PossiblySwap(ref x, ref y);
            pictureBox.Size = new Size((int) x, (int) y);

            // Edges are painted first so the node fills then hide the curve ends inside the
            // circles.
            DrawEdges(e);
            DrawNodes(e);
        }

        /// <summary>
        /// Reads fields 2 and 3 of the first line as the layout width and height, parsed with
        /// invariant culture so "." is the decimal mark.
        /// </summary>
        private void SetEndPoint(string header) {
            var splitHeader = header.Split(' ');
            var x = Convert.ToSingle(splitHeader[2], CultureInfo.InvariantCulture);
            var y = Convert.ToSingle(splitHeader[3], CultureInfo.InvariantCulture);
            _endPoint = new PointF(x, y);
        }

        private void SetNodes(string[] graph) {
            _nodeList = new List<Node>();
            foreach (var line in graph) {
                // Only lines starting with "node" are used. Field 1 is the id, fields 2–3 the
                // centre, field 4 the width (used as the diameter) and field 8 the shape.
                if (line.Substring(0, 4) != "node")
                    continue;
                var splitedLine = line.Split(' ');
                var id = Convert.ToInt32(splitedLine[1]);
                var x = Convert.ToSingle(splitedLine[2], CultureInfo.InvariantCulture);
                var y = Convert.ToSingle(splitedLine[3], CultureInfo.InvariantCulture);
                var d = Convert.ToSingle(splitedLine[4], CultureInfo.InvariantCulture);
                var isFinal = splitedLine[8] == "doublecircle";
                // The layout's y grows upward and screen y grows downward. With height 5, y 1
                // becomes 4.
                y = _endPoint.Y - y;
                var center = new PointF(x, y);
                _nodeList.Add(new Node(id, center, d, isFinal));
            }
        }

        /// <summary>
        /// An edge line has fields for the parent id, the child id, a control point count n, n x/y
        /// pairs, the label and the label position. The path starts and ends at the node centres.
        /// </summary>
        private void SetEdges(string[] graph) {
            _edgeList = new List<Edge>();
            foreach (var line in graph) {
                if (line.Substring(0, 4) != "edge")
                    continue;
                var splitedLine = line.Split(' ');
                var parentId = Convert.ToInt32(splitedLine[1]);
                var childId = Convert.ToInt32(splitedLine[2]);
                var parent = FindNode(parentId);
                var child = FindNode(childId);
                var n = Convert.ToInt32(splitedLine[3]);
                var path = new List<PointF> { parent.Center };
                for (int i = 0; i < n; i++) {
                    var x = Convert.ToSingle(splitedLine[4 + 2 * i], CultureInfo.InvariantCulture);
                    var y = Convert.ToSingle(splitedLine[5 + 2 * i], CultureInfo.InvariantCulture);
                    y = _endPoint.Y - y;
                    var point = new PointF(x, y);
                    path.Add(point);
                }
                path.Add(child.Center);
                // With n = 2, the points take fields 4–7, the label is field 8 and its position is
                // fields 9–10.
                var label = splitedLine[4 + 2 * n];
                var labelX = Convert.ToSingle(splitedLine[5 + 2 * n], CultureInfo.InvariantCulture);
                var labelY = Convert.ToSingle(splitedLine[6 + 2 * n], CultureInfo.InvariantCulture);
                labelY = _endPoint.Y - labelY;
                var labelPosition = new PointF(labelX, labelY);
                _edgeList.Add(new Edge(parentId, childId, path, label, labelPosition));
            }
        }

        private Node FindNode(int id) {
            return _nodeList.FirstOrDefault(node => node.Id == id);
        }

        private void DrawNodes(PaintEventArgs e) {
            foreach (var node in _nodeList) {
                var x = Multiplier * node.Center.X;
                var y = Multiplier * node.Center.Y;
                PossiblySwap(ref x, ref y);
                var d = (float) Multiplier * node.D;
                e.Graphics.FillEllipse(TransparentBrush, (float) x - d / 2, (float) y - d / 2, d, d);
                e.Graphics.DrawEllipse(NodePen, (float) x - d / 2, (float) y - d / 2, d, d);
                if (node.IsFinal) {
                    d *= (float) FinalStateRate;
                    e.Graphics.DrawEllipse(NodePen, (float) x - d / 2, (float) y - d / 2, d, d);
                }
                var id = node.Id;
                // The id text is shifted left by 1 plus 4 pixels per digit and up 8 pixels to sit
                // roughly centred. For id 12, x moves left by 9.
                x = x - 1 - 4 * id.ToString(CultureInfo.InvariantCulture).Length;
                y -= 8;
                e.Graphics.DrawString(id.ToString(CultureInfo.InvariantCulture), NodeFont, NodeBrush, (float) x, (float) y);
            }
        }

        private void DrawEdges(PaintEventArgs e) {
            foreach (var edge in _edgeList) {
                var points = new PointF[edge.Path.Count];
                for (int i = 0; i < edge.Path.Count; i++) {
                    var x = Multiplier * edge.Path[i].X;
                    var y = Multiplier * edge.Path[i].Y;
                    PossiblySwap(ref x, ref y);
                    points[i] = new PointF((float) x, (float) y);
                }
                // DrawCurve draws a smooth spline through the scaled points rather than straight
                // segments.
                e.Graphics.DrawCurve(EdgePen, points);
                // The decoded free-transition label read from the file is shown as the
                // free-transition string.
                var label = edge.Label == Converter.Converter.FreeTransitionDecoded ? Converter.Converter.FreeTransitionString : edge.Label;
                var labelX = Multiplier * edge.LabelPosition.X;
                var labelY = Multiplier * edge.LabelPosition.Y;
                PossiblySwap(ref labelX, ref labelY);
                var labelPosition = new PointF((float) labelX, (float) labelY);
                e.Graphics.DrawString(label, EdgeFont, EdgeBrush, labelPosition);

                // Each segment after the first is tested against the child's circle. Only a
                // segment that actually enters the circle gets an arrowhead.
                for (int i = 2; i < points.Length; i++) {
                    var lastPoint = points[i - 1];
                    var currentPoint = points[i];
                    var child = FindNode(edge.ChildId);
                    var cx = Multiplier * child.Center.X;
                    var cy = Multiplier * child.Center.Y;
                    PossiblySwap(ref cx, ref cy);
                    var radius = (float) (Multiplier * child.D / 2);
                    PointF point1;
                    PointF point2;
                    // The intersections are computed in the same scaled and swapped pixel space as
                    // the points.
                    var count = Geometry.FindLineCircleIntersections((float) cx, (float) cy, radius,
                        lastPoint, currentPoint,
                        out point1, out point2);
                    // A tangent or a miss gives no arrow.
                    if (count != 2)
                        continue;
                    var aX = point2.X;
                    var bX = lastPoint.X;
                    var cX = currentPoint.X;
                    var aY = point2.Y;
                    var bY = lastPoint.Y;
                    var cY = currentPoint.Y;
                    // A product below zero on either axis means the entry point lies outside the
                    // segment's extent, so it is on the line's extension and is skipped.
                    if ((cX - aX) * (aX - bX) < 0 || (cY - aY) * (aY - bY) < 0)
                        continue;
                    var arrowSize = Multiplier * ArrowSize;
                    // point2 is the intersection nearer lastPoint, where the edge enters the
                    // circle, and it becomes the arrow tip.
                    var pointsRange = Geometry.GetArrowPoint(lastPoint, point2, arrowSize);
                    e.Graphics.DrawPolygon(ArrowPen, pointsRange);
                    e.Graphics.FillPolygon(ArrowBrush, pointsRange);
                }
            }
        }

        /// <summary>
        /// Exchanging the coordinates mirrors the drawing across its diagonal. With inversion off,
        /// the values are left unchanged.
        /// </summary>
        private void PossiblySwap(ref double a, ref double b) {
            if (!_isInverted)
                return;
            var temp = a;
            a = b;
            b = temp;
        }
    }
}
