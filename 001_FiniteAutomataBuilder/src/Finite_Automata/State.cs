/*
 * A state with a changeable integer id; equality falls back to reference identity.
 */
namespace Finite_Automata_Builder.Finite_Automata {
    public class State {
        public int Id;

        public State(int id) {
            Id = id;
        }
    }
}
