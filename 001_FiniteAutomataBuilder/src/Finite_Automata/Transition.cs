/*
 * A directed move from Parent to Child labelled by an Edge. The converter matches Parent against
 * states by reference when merging automata.
 */
namespace Finite_Automata_Builder.Finite_Automata {
    public class Transition {
        public readonly State Parent;
        public readonly State Child;
        public readonly Edge TransitionText;

        public Transition(State parent, State child, Edge transitionText) {
            Parent = parent;
            Child = child;
            TransitionText = transitionText;
        }
    }
}
