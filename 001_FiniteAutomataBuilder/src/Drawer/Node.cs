/*
 * Holds one state circle from the layout: its id, its centre in flipped layout units, its diameter
 * D, and whether it is drawn as a final double circle.
 */
using System.Drawing;

namespace Finite_Automata_Builder.Drawer {
    internal class Node {
        public readonly int Id;
        public PointF Center;
        public readonly float D;
        public readonly bool IsFinal;

        public Node(int id, PointF center, float d, bool isFinal) {
            Id = id;
            Center = center;
            D = d;
            IsFinal = isFinal;
        }
    }
}
