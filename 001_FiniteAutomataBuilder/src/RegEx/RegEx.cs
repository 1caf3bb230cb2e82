/*
 * Parses regular expressions over lowercase letters with an LR parser and reshapes each parse tree
 * into an operator tree. The static constructor builds two grammars from rule strings: a plain one
 * where concatenation needs an explicit '.', and an extended one that also lets letters run
 * together. TransformTree runs Simplify, ReplaceNodes and Convert in that order, and
 * TransformExtendedTree runs Simplify and then ReplaceExtendedNodes. Simplify must come first,
 * because the replace steps expect every remaining inner node to carry its operator at child
 * position 1, or in the extended tree to be a two-part D node.
 */
using LR;
using LR.Parser;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Finite_Automata_Builder.RegEx
{
    public static class RegEx
    {
        private const string RegExTableFilePath = "regexTable.table";
        private const string ExtendedRegExTableFilePath = "extendedRegexTable.table";

        /// <summary>
        /// The sizes match the rule counts: 7 fixed rules plus 26 letter rules give 33, and the
        /// extended grammar adds 26 letter-prefix rules for 59.
        /// </summary>
        private static readonly string[] RegExGrammar = new string[33];
        private static readonly string[] ExtendedRegExGrammar = new string[59];

        private static readonly Grammar Grammar;
        private static readonly Grammar ExtendedGrammar;

        static RegEx()
        {
            // Both rule arrays are filled here, before FormRuleList reads them.
            InitializeRegExGrammar();
            InitializeExtendedRegExGrammar();
            Grammar = new Grammar(FormRuleList(RegExGrammar), RegExTableFilePath);
            ExtendedGrammar = new Grammar(FormRuleList(ExtendedRegExGrammar), ExtendedRegExTableFilePath);
        }

        private static void InitializeRegExGrammar()
        {
            // A is alternation, B concatenation with an explicit '.', C an optional star and D a
            // group or a single letter; right recursion makes "a|b|c" group as a|(b|c).
            RegExGrammar[0] = "A->B";
            RegExGrammar[1] = "A->B|A";
            RegExGrammar[2] = "B->C";
            RegExGrammar[3] = "B->C.B";
            RegExGrammar[4] = "C->D";
            RegExGrammar[5] = "C->D*";
            RegExGrammar[6] = "D->(A)";

            // Slots 7 to 32 hold one rule per letter, e.g. 'c' lands at 'c' - 'a' + 7 = 9.
            for (char c = 'a'; c <= 'z'; c++)
                RegExGrammar[c - 'a' + 7] = "D->" + c;
        }

        private static void InitializeExtendedRegExGrammar()
        {
            ExtendedRegExGrammar[0] = "A->B";
            ExtendedRegExGrammar[1] = "A->B|A";
            ExtendedRegExGrammar[2] = "B->C";
            ExtendedRegExGrammar[3] = "B->C.B";
            ExtendedRegExGrammar[4] = "C->D";
            ExtendedRegExGrammar[5] = "C->D*";
            ExtendedRegExGrammar[6] = "D->(A)";

            for (char c = 'a'; c <= 'z'; c++)
                ExtendedRegExGrammar[c - 'a' + 7] = "D->" + c;

            // Slots 33 to 58 add a letter followed by D, so "ab" parses without a '.'; for
            // example, 'a' lands at 33.
            for (char c = 'a'; c <= 'z'; c++)
                ExtendedRegExGrammar[c - 'a' + 33] = "D->" + c + 'D';
        }

        private static List<Rule> FormRuleList(string[] grammarRules)
        {
            var rulesCount = (uint)grammarRules.Length;
            var nonterms = new char[rulesCount];
            var bodies = new string[rulesCount];

            for (uint j = 0; j < rulesCount; j++)
            {
                // Each rule string has the form X->body: position 0 is the head, and Substring(3)
                // skips the three characters "X->", so "C->D*" gives 'C' and "D*".
                nonterms[j] = grammarRules[j][0];
                bodies[j] = grammarRules[j].Substring(3);
            }
            
            var ruleList = new List<Rule>();

            var nonterminalList = new List<char>();
            // Where is evaluated lazily, so each check sees the heads already added, and the list
            // ends with A, B, C and D once each.
            foreach (var nonterm in nonterms.Where(chr => !nonterminalList.Contains(chr)))
                nonterminalList.Add(nonterm);

            // An extra rule χ->A is placed first, with A marked as a nonterminal, to give the
            // parser a single start rule above A.
            var nonterminal = new Nonterminal('χ');
            var chars = new List<Character> { new Character('A', false) };
            var curRule = new Rule(nonterminal, chars);
            ruleList.Add(curRule);

            for (int j = 0; j < rulesCount; j++)
            {
                nonterminal = new Nonterminal(nonterms[j]);

                var chs = new List<Character>();
                for (int k = 0; k < bodies[j].Length; k++)
                {
                    // Any body character that is not a rule head counts as a terminal, so the
                    // letters and | . * ( ) all become terminals.
                    bool isTerminal = !nonterminalList.Contains(bodies[j][k]);
                    chs.Add(new Character(bodies[j][k], isTerminal));
                }
                
                curRule = new Rule(nonterminal, chs);
                ruleList.Add(curRule);            
            }

            return ruleList;
        }
        
        public static Tree Parse(string str)
        {
            return Grammar.Parser.Parse(str);
        }

        public static Tree ParseExtended(string str)
        {
            return ExtendedGrammar.Parser.Parse(str);
        }

        public static ExtendedTree TransformTree(Tree oldTree)
        {
            var simplifiedTree = Simplify(oldTree);
            var newTree = ReplaceNodes(simplifiedTree);
            var result = Convert(newTree);
            return result;
        }

        private static ExtendedTree Convert(Tree tree)
        {
            return new ExtendedTree(ConvertNode(tree.StartNode));
        }

        private static ExtendedNode ConvertNode(Node node)
        {
            string value = node.Character.Chr.ToString(CultureInfo.InvariantCulture);
            // Leaves keep null children rather than an empty list, matching the leaves that
            // ReplaceExtendedNode builds.
            if (node.Children == null)
                return new ExtendedNode(value, null);

            var children = node.Children.Select(ConvertNode).ToList();
            return new ExtendedNode(value, children);
        }

        public static ExtendedTree TransformExtendedTree(Tree oldTree)
        {
            var simplifiedTree = Simplify(oldTree);
            var newTree = ReplaceExtendedNodes(simplifiedTree);
            return newTree;
        }

        private static Tree Simplify(Tree oldTree)
        {
            return new Tree(SimplifyNode(oldTree.StartNode));
        }

        private static Node SimplifyNode(Node oldNode)
        {
            // Leaves are returned as the same object, not copied.
            if (oldNode.Children == null)
                return oldNode;

            // Chains of single-child rules collapse to their last node, e.g. A->B->C->D->a becomes
            // the leaf 'a'.
            if (oldNode.Children.Count == 1)
                return SimplifyNode(oldNode.Children[0]);

            // For D->(A) the children are '(', A and ')', so only the inner A is kept and the
            // parentheses disappear.
            if (oldNode.Children[0].Character.Chr == '(')
                return SimplifyNode(oldNode.Children[1]);

            // What remains are B|A, C.B or D* nodes, rebuilt with simplified children; e.g. "a|b"
            // becomes A with the children a, '|' and b.
            var newNode = new Node(oldNode.Character, new List<Node>());
            foreach (var oldChild in oldNode.Children)
                newNode.Children.Add(SimplifyNode(oldChild));
            return newNode;
        }

        private static Tree ReplaceNodes(Tree oldTree)
        {
            return new Tree(ReplaceNode(oldTree.StartNode));
        }

        private static Node ReplaceNode(Node oldNode)
        {
            if (oldNode.Children == null)
                return oldNode;

            // The operator sits at child position 1 and becomes the new label, so A[a, '|', b]
            // becomes '|'[a, b] and C[a, '*'] becomes '*'[a].
            var ch = oldNode.Children[1].Character;
            // The filter runs on the replaced children; the operator is a leaf, which ReplaceNode
            // returns unchanged, so IndexOf finds it at old position 1 and it is dropped.
            var children =
                oldNode.Children.Select(ReplaceNode)
                    .Where(newNode => oldNode.Children.IndexOf(newNode) != 1)
                    .ToList();
            return new Node(ch, children);
        }

        private static ExtendedTree ReplaceExtendedNodes(Tree oldTree)
        {
            return new ExtendedTree(ReplaceExtendedNode(oldTree.StartNode));
        }

        private static ExtendedNode ReplaceExtendedNode(Node oldNode)
        {
            // Leaves become one-character symbols; the only multi-character values come from
            // joining letter runs below.
            if (oldNode.Children == null)
                return new ExtendedNode(oldNode.Character.Chr.ToString(CultureInfo.InvariantCulture), null);

            // A 'D' inner node here comes only from D->cD, so its two parts are joined into a
            // single symbol, e.g. 'a' with "bc" gives "abc"; a group with an operator, as in
            // "a(b|c)", is concatenated to the letter instead.
            if (oldNode.Character.Chr == 'D')
            {
                var firstChild = ReplaceExtendedNode(oldNode.Children[0]);
                var secondChild = ReplaceExtendedNode(oldNode.Children[1]);
                if (secondChild.Children != null)
                    return new ExtendedNode(".", new List<ExtendedNode> { firstChild, secondChild });
                return new ExtendedNode(firstChild.Value + secondChild.Value, null);
            }

            // Other inner nodes are the binary or star forms; the operator child is removed from
            // the old list before conversion, and its character becomes the label string.
            var ch = oldNode.Children[1].Character;
            var children =
                oldNode.Children.Where(oldChild => oldNode.Children.IndexOf(oldChild) != 1)
                    .Select(ReplaceExtendedNode)
                    .ToList();
            return new ExtendedNode(ch.Chr.ToString(CultureInfo.InvariantCulture), children);
        }
    }
}
