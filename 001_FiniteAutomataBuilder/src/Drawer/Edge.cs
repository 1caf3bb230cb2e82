/*
 * Holds one drawn edge: its parent and child node ids, a path from the parent centre through
 * control points to the child centre in flipped layout units, and the label text with its
 * position.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Finite_Automata_Builder.Drawer {
    internal class Edge {
        public readonly int ParentId;
        public readonly int ChildId;
        public readonly List<PointF> Path;
        public readonly string Label;
        public PointF LabelPosition;

        public Edge(int parentId, int childId, List<PointF> path, string label, PointF labelPosition) {
            ParentId = parentId;
            ChildId = childId;
            Path = path;
            Label = label;
            LabelPosition = labelPosition;
        }
    }
}
