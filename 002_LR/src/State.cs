/*
 * An automaton state holds its item set and its outgoing transitions.
 */
using System.Collections.Generic;
using System.Linq;

namespace LR
{
	public class State
	{
		public readonly List<PointerRule> RuleSet;
		public readonly List<State> Transitions;

		public State(List<PointerRule> ruleSet)
		{
			// Each item is copied into a new list, so the caller's scratch list can be cleared
			// afterwards.
			RuleSet = ruleSet.ConvertAll(rule => new PointerRule(rule, false));
			Transitions = new List<State>();
		}

		public void AddTransition(State transition)
		{
			Transitions.Add(transition);
		}

		public override bool Equals(object obj)
		{
			var other = obj as State;
			return other != null && Equals(other);
		}

		private bool Equals(State other)
		{
			// If the counts match and no item is missing from the other set, the sets are equal,
			// provided neither holds duplicates.
			if (RuleSet.Count != other.RuleSet.Count) return false;

			return !RuleSet.Except(other.RuleSet).Any();
		}

		public override int GetHashCode()
		{
			return RuleSet != null ? RuleSet.GetHashCode() : 0;
		}
	}
}
