/*
 * Binds the static Commands properties to DelegateCommand<MathArea> actions that insert math nodes
 * at a MathArea's caret. Each action resolves its target through GetMathArea, which uses the
 * command parameter or falls back to the area given to the constructor. Most actions open an
 * UndoRedo transaction and insert through InputInner, which calls PerformInput and then Focus.
 * Many then move the caret into a slot of the new node with SetPosition, which records the move as
 * a CaretOperation, and commit with CommitOperationTransaction. Insertion comes before the caret
 * move, so one undo step reverts both, and InputInner on its own never opens a transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Documents;
using Sytazo.Windows.Input;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;
using static System.Windows.Documents.EditingCommands;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// Creating an instance reassigns every Commands property it touches, so the last constructed
    /// handler decides the fallback area for commands that run with a null parameter.
    /// </summary>
    public class CommandHandler
    {
        /// <summary>
        /// Fallback target read by GetMathArea whenever a command parameter or helper argument is
        /// null.
        /// </summary>
        readonly MathArea mathArea;
        /// <summary>
        /// The constructor only builds delegates; no document or caret change happens until one of
        /// the assigned commands executes.
        /// </summary>
        public CommandHandler(MathArea mathArea)
        {
            // The lambdas capture this and read the field only when they run, so the field is in
            // use for every command created below.
            this.mathArea = mathArea;

            // Each Init method fills one group of Commands properties; the groups only assign, so
            // calling them does not touch any MathArea.
            MathOperationCommandsInit();
            MathRelationCommandsInit();
            MathStructureCommandsInit();
            MathSetCommandsInit();
            MathSymbolsCommandsInit();
            MathLetterCommandsInit();
            MathChemicalCommandsInit();
            MathLogicalCommandsInit();
            MathAlgebraCommandsInit();
            MathNumberCommandsInit();


            // Backspace comes from the static import of EditingCommands, so this executes the
            // routed WPF command with a null parameter against the resolved area; no transaction
            // is opened here, and undo grouping is left to whatever handles that routed command.
            Commands.BackSpaceCommand = new DelegateCommand<MathArea>(area => Backspace.Execute(null, GetMathArea(area)));
        }

        #region MathOperationCommandsInit
        /// <summary>
        /// Most operators insert one Mo built from an OperatorSymbols string via the string
        /// overload of InputInnerTransaction, leaving the caret where PerformInput leaves it; the
        /// named functions use the private methods of the same names.
        /// </summary>
        void MathOperationCommandsInit()
        {
            // The string overload wraps the text in a new Mo, puts it in a one-element list and
            // inputs it inside its own undo transaction.
            Commands.PlusCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.PlusCommand));

            Commands.MinusCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.MinusCommand));

            Commands.TimesCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TimesCommand));

            Commands.DotMultiplyCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.DotMultiplyCommand));

            Commands.DivideCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.DivideCommand));

            Commands.PlusMinusCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.PlusMinusCommand));

            // Method-group binding: SinCommand inserts "sin", "(" and ")" together and then places
            // the caret at the index of "(" in its row.
            Commands.SinCommand = new DelegateCommand<MathArea>(SinCommand);

            Commands.SecCommand = new DelegateCommand<MathArea>(SecCommand);

            Commands.CosCommand = new DelegateCommand<MathArea>(CosCommand);

            Commands.CscCommand = new DelegateCommand<MathArea>(CscCommand);

            Commands.TanCommand = new DelegateCommand<MathArea>(TanCommand);

            Commands.CotCommand = new DelegateCommand<MathArea>(CotCommand);

            Commands.LnCommand = new DelegateCommand<MathArea>(LnCommand);

            // Splash, VerticalSplash and Colon follow the same single-Mo path as the arithmetic
            // operators above.
            Commands.SplashCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Splash));

            Commands.VerticalSplashCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.VerticalSplash));

            Commands.ColonCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Colon));
        }
        #endregion

        #region MathRelationCommandsInit
        /// <summary>
        /// Every relation is a single Mo inserted through InputInnerTransaction, so the caret is
        /// never moved explicitly by these commands.
        /// </summary>
        void MathRelationCommandsInit()
        {
            Commands.EqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.EqualCommand));

            Commands.ApproEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ApproEqualCommand));

            Commands.NotEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.NotEqualCommand));

            Commands.LargerThanCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LargerThanCommand));

            Commands.LessThanCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LessThanCommand));

            Commands.LargerOrEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LargerOrEqualCommand));

            Commands.LessOrEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LessOrEqualCommand));

            Commands.SimilarCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.SimilarCommand));

            Commands.FullEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.FullEqualCommand));

            // The last six relations read OperatorSymbols members without the Command suffix; they
            // still go through the same single-Mo insertion.
            Commands.IdenticallyEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.IdenticallyEqual));

            Commands.ProportionalToCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ProportionalTo));

            Commands.ApproximatelyEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ApproximatelyEqual));

            Commands.MuchLessThanCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.MuchLessThan));

            Commands.MuchGreaterThanCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.MuchGreaterThan));

            Commands.ParallelAndEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ParallelAndEqual));
        }
        #endregion

        #region MathStructureCommandsInit
        /// <summary>
        /// Structure commands insert nodes that have empty slots and, through the UpdateCaret
        /// helpers, move the caret into one of those slots as part of the same undo step.
        /// </summary>
        void MathStructureCommandsInit()
        {
            // InputMoverAndUpdateCaret does nothing except Focus when the caret row's parent is
            // already a Mover whose second child is an Mo with this same text, so repeating the
            // command inside a hat does not nest a second hat.
            Commands.HatCommand = new DelegateCommand<MathArea>(area => InputMoverAndUpdateCaret(area, OperatorSymbols.Hat));

            // Uses the same Mover path as Hat with the Dot text, so the same no-nesting check
            // applies with Dot instead of Hat.
            Commands.InfiniteLoopCommand = new DelegateCommand<MathArea>(area => InputMoverAndUpdateCaret(area, OperatorSymbols.Dot));

            // The default first argument is true, so the caret lands in the first anchor that the
            // Msqrt reports through GetCaretAnchors.
            Commands.SqrtXCommand = new DelegateCommand<MathArea>(area => InputInnerAndUpdateCaret(area, new Msqrt()));

            // Passing false sends the caret to the last anchor that GetCaretAnchors returns for
            // the new Mroot rather than the first.
            Commands.RootXCommand = new DelegateCommand<MathArea>(area => InputInnerAndUpdateCaret(area, new Mroot(), false));

            // The Mroot is built from an empty Mrow and an Mrow holding Mn "3"; with false the
            // caret goes to the last reported anchor.
            Commands.Root3Command = new DelegateCommand<MathArea>(area => InputInnerAndUpdateCaret(area, new Mroot(new Mrow(), new Mrow(new Mn("3"))), false));

            // Same shape as the cube-root command, but the second row holds an Mn of one space
            // instead of "3".
            Commands.Root2Command = new DelegateCommand<MathArea>(area => InputInnerAndUpdateCaret(area, new Mroot(new Mrow(), new Mrow(new Mn(" "))), false));

            // Msup with default construction; the caret goes to its first caret anchor.
            Commands.ASupCommand = new DelegateCommand<MathArea>(area => InputInnerAndUpdateCaret(area, new Msup()));

            // The Msubsup helper always targets the first anchor, so this matches
            // InputInnerAndUpdateCaret with first left true.
            Commands.ASubSupCommand = new DelegateCommand<MathArea>(area => InputMsubsupAndUpdateCaret(area, new Msubsup()));

            // Builds the same node, attribute and caret target as PowerCommand, just through
            // InputInnerAndUpdateCaret instead of a hand-written transaction.
            Commands.SingleSupCommand = new DelegateCommand<MathArea>(area =>
            {
                Msup math = new Msup();
                // The MaxSize attribute is set to the NoMathSpace value before insertion, so the
                // node enters the document already carrying it.
                math.AddMAttribute(new Amstyle(MAttributeString.MaxSize, MAttributeString.NoMathSpace));
                InputInnerAndUpdateCaret(area, math, false);
            });

            // Msub inserted with the caret in its first caret anchor.
            Commands.ASubCommand = new DelegateCommand<MathArea>(area => InputInnerAndUpdateCaret(area, new Msub()));

            // Plain Mfrac with the caret moved into its first caret anchor.
            Commands.XDivideYCommand = new DelegateCommand<MathArea>((area) => InputInnerAndUpdateCaret(area, new Mfrac()));

            Commands.XBevelDivideYCommand = new DelegateCommand<MathArea>((area) =>
            {
                // The bevelled variant differs from XDivideY only by the Bevelled attribute with
                // the string "true"; the caret target is again the first anchor.
                Mfrac math = new Mfrac();
                math.AddMAttribute(new Amstyle(MAttributeString.Bevelled, "true"));
                InputInnerAndUpdateCaret(area, math);
            });

            // LogCommand inserts an Mi "log" and an MLog in one transaction and then puts the
            // caret into the MLog's first anchor.
            Commands.LogCommand = new DelegateCommand<MathArea>(LogCommand);

            Commands.PowerCommand = new DelegateCommand<MathArea>(PowerCommand);

            // ExponentCommand inserts a prebuilt Msup with Mi "x" and does not move the caret
            // afterwards.
            Commands.ExponentCommand = new DelegateCommand<MathArea>(ExponentCommand);

            // NxDivideYCommand inserts an empty row followed by an Mfrac and leaves the caret in
            // that empty row.
            Commands.NxDivideYCommand = new DelegateCommand<MathArea>(NxDivideYCommand);

            // Passing true is the same as the default, so the caret goes to the first anchor of
            // this Mover with two empty rows.
            Commands.MoverCommand = new DelegateCommand<MathArea>(area => InputInnerAndUpdateCaret(area, new Mover(new Mrow(), new Mrow()), true));

            // Vector, Semicircle and XBa reuse the Mover path, each with its own accent text and
            // the same check that skips insertion inside an identical Mover.
            Commands.VectorCommand = new DelegateCommand<MathArea>(area => InputMoverAndUpdateCaret(area, OperatorSymbols.ArrowRight));

            Commands.SemicircleCommand = new DelegateCommand<MathArea>(area => InputMoverAndUpdateCaret(area, OperatorSymbols.Semicircle));

            Commands.XBaCommand = new DelegateCommand<MathArea>(area => InputMoverAndUpdateCaret(area, OperatorSymbols.Average));

            // Same Average text as XBa, but routed to InputMunderAndUpdateCaret, which builds a
            // Munder and checks for an existing Munder with that text instead.
            Commands.UnderLineCommand = new DelegateCommand<MathArea>(area => InputMunderAndUpdateCaret(area, OperatorSymbols.Average));

            Commands.EquationSetCommand = new DelegateCommand<MathArea>(area =>
            {
                // A two-row Mtable, each row holding one empty Mtd, wrapped in an Mfenced.
                Mfenced equationSet = new Mfenced(new Mtable(new Mtr(new Mtd()), new Mtr(new Mtd())));
                // Only the Open attribute is set, so the fence is given "{" on the left and no
                // Close value here.
                equationSet.AddMAttribute(new Amstyle(MAttributeString.Open, "{"));
                // Unlike the generic helper, this one takes the caret anchor from a node two
                // levels inside the fence rather than from the fence itself.
                InputEquationSetAndUpdateCaret(area, equationSet);
            });
        }
        #endregion

        #region MathSetCommandsInit
        /// <summary>
        /// Set commands are mostly single Mo insertions; the integral and the product-style entries
        /// build whole structures.
        /// </summary>
        void MathSetCommandsInit()
        {
            Commands.ProperSubsetCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ProperSubset));

            Commands.BelongToCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.BelongToCommand));

            Commands.NotBelongToCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.NotBelongToCommand));

            Commands.IncludeCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.IncludeCommand));

            Commands.NotIncludeCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.NotIncludeCommand));

            Commands.UnionCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.UnionCommand));

            Commands.IntersectionCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.IntersectionCommand));

            Commands.EmptySetCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.EmptySetCommand));

            Commands.SuperSetCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.SuperSet));

            Commands.SubSetCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.SubSet));

            Commands.NeitherSubSetNorEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.NeitherSubSetNorEqual));

            Commands.NeitherSuperSetNorEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.NeitherSuperSetNorEqual));

            Commands.SubSetNotEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.SubSetNotEqual));

            Commands.SuperSetNotEqualCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.SuperSetNotEqual));

            // Msubsup with an Mo base and two empty rows; the OnSup helper places the caret in the
            // last reported anchor instead of the first.
            Commands.DoubleIntegralCommand = new DelegateCommand<MathArea>(area => InputMsubsupAndUpdateCaretOnSup(area, new Msubsup(new Mo(OperatorSymbols.DoubleIntegral), new Mrow(), new Mrow())));

            // The Munderover constructor order is base, upper, lower, the order
            // InputMunderoverAndUpdateCaret relies on, so Mrow "n" is the upper part and "i = 1"
            // the lower one; InputInnerTransaction leaves the caret untouched.
            Commands.CapitalPiCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Munderover(new Mo(OperatorSymbols.CapitalPi), new Mrow(new Mi("n")), new Mrow(new List<MathBase>() { new Mi("i"), new Mo("="), new Mn("1") }))));

            // The property name is spelled CompletementSetCommand while the bound method is
            // ComplementSetCommand.
            Commands.CompletementSetCommand = new DelegateCommand<MathArea>(ComplementSetCommand);
        }
        #endregion

        #region MathSymbolsCommands
        /// <summary>
        /// Symbols are inserted either as Mo from OperatorSymbols strings or as Mtext built from a
        /// literal character, so similar-looking arrows end up as different node types.
        /// </summary>
        void MathSymbolsCommandsInit()
        {
            Commands.TriangleCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Triangle));

            Commands.CircleCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Circle));

            // The right and double-headed arrows are Mtext nodes, while the left arrow just below
            // is an Mo from OperatorSymbols.ArrowLeft.
            Commands.RightArrorSymbolCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mtext("→")));

            Commands.LeftArrorSymbolCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ArrowLeft));

            Commands.DoubleHeadArrorSymbolCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mtext("↔")));

            Commands.RightHollowArrorSymbolCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.RightHollowArrow));

            Commands.DoubleHeadHollowArrorSymbolCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.DoubleHeadHollowArrow));

            // With no upper or lower given, the helper builds two empty rows and places the caret
            // in the upper one; nothing is inserted if the caret row's parent is already any
            // Munderover.
            Commands.RightArrowCommand = new DelegateCommand<MathArea>(area => InputMunderoverAndUpdateCaret(area, OperatorSymbols.ArrowRight));

            Commands.LeftArrowCommand = new DelegateCommand<MathArea>(area => InputMunderoverAndUpdateCaret(area, OperatorSymbols.ArrowLeft));

            Commands.VerticalCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.VerticalCommand));

            Commands.UpArrowCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mtext("↑")));

            Commands.DownArrowCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mtext("↓")));

            Commands.ParallelogramCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Parallelogram));

            // An Mo whose text is the two characters "//", not an OperatorSymbols member.
            Commands.ParallelCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mo("//")));

            // The two-dot and three-dot symbols, the per-mille sign and the vertical arrows above
            // are literal Mtext, not operators.
            Commands.YinWeiCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mtext("∵")));

            Commands.SuoYiCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mtext("∴")));

            Commands.ThousandPercentCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Mtext("‰")));

            Commands.PercentCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Percent));

            Commands.UpwardsArrowCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.UpwardsArrow));

            Commands.HorizontalParallelogramCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.HorizontalParallelogram));

            Commands.NablaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Nabla));

            Commands.HorizontalEllipsisCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.HorizontalEllipsis));

            Commands.CheckCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Check));
        }
        #endregion

        #region MathLetterCommandsInit
        /// <summary>
        /// Every letter command, Greek or Latin, inserts an Mo built from an OperatorSymbols
        /// string, not an Mi.
        /// </summary>
        void MathLetterCommandsInit()
        {
            Commands.PiCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.PiCommand));

            Commands.DegreeCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.DegreeCommand));

            Commands.AngleCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.AngleCommand));

            Commands.DeltaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.DeltaCommand));

            Commands.XiLowCaseCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.XiLowCase));

            Commands.LambdaLowCaseCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LambdaLowCase));

            Commands.RhoLowCaseCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.RhoLowCase));

            Commands.EpsilonLowCaseCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.EpsilonLowCase));

            Commands.OmegaUpCaseCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.OmegaUpCase));

            Commands.EtaLowCaseCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.EtaLowCase));

            Commands.SigmaLowCaseCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.SigmaLowCase));

            Commands.AlphaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.AlphaCommand));

            Commands.BetaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.BetaCommand));

            Commands.GammaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.GammaCommand));

            Commands.ThetaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ThetaCommand));

            Commands.MuCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.MuCommand));

            Commands.PhiCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.PhiCommand));

            Commands.OmegaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.OmegaCommand));

            Commands.EulerNumberCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.EulerNumber));

            Commands.LetterXCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LetterX));

            Commands.LetterYCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LetterY));

            Commands.TinyChiCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyChi));

            Commands.TinyKappaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyKappa));

            Commands.TinyNuCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyNu));

            Commands.TinyOmicronCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyOmicron));

            Commands.TinyDeltaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyDelta));

            Commands.TinyIotaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyIota));

            Commands.TinyZetaCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyZeta));

            Commands.TinyTauCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyTau));

            Commands.TinyUpsilonCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyUpsilon));

            Commands.TinyPsiCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.TinyPsi));
        }
        #endregion

        #region MathChemicalCommandsInit

        /// <summary>
        /// Chemical commands all go through InputMunderoverAndUpdateCaret, which builds a
        /// Munderover around the given operator and chooses the caret slot from which parts were
        /// supplied.
        /// </summary>
        void MathChemicalCommandsInit()
        {
            // Upper and lower are both null, so both become empty rows and the final flag is true:
            // the caret lands in Contents[1], the upper row.
            Commands.UnderOverEqualCommand = new DelegateCommand<MathArea>(area => InputMunderoverAndUpdateCaret(area, OperatorSymbols.Equal));

            Commands.RightOverLeftCommand = new DelegateCommand<MathArea>(area => InputMunderoverAndUpdateCaret(area, OperatorSymbols.RightOverLeft));

            // Upper is the triangle and lower is null: lower becomes an empty row and the flag
            // turns false, so the caret goes to Contents[2], the empty lower row.
            Commands.HeatOverEqualCommand = new DelegateCommand<MathArea>(area => InputMunderoverAndUpdateCaret(area, OperatorSymbols.Equal, new Mtext("△")));

            // Upper is null and lower is the triangle: the lower branch is skipped, the upper
            // branch creates an empty row and sets the flag true, so the caret goes to the empty
            // upper row.
            Commands.HeatUnderEqualCommand = new DelegateCommand<MathArea>(area => InputMunderoverAndUpdateCaret(area, OperatorSymbols.Equal, null, new Mtext("△")));
        }
        #endregion

        #region MathLogicalCommandsInit

        /// <summary>
        /// Logical quantifiers and connectives are single Mo insertions without caret moves.
        /// </summary>
        void MathLogicalCommandsInit()
        {
            Commands.ExistSymbolCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.ExistSymbol));

            Commands.AnySymbolCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.AnySymbol));

            Commands.NegationCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.Negation));

            Commands.LogicalConjunctionCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LogicalConjunction));

            Commands.LogicalDisjunctionCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.LogicalDisjunction));
        }
        #endregion

        #region MathAlgebraCommandsInit
        /// <summary>
        /// Algebra mixes fenced groups, scripted operators, and underover structures inserted
        /// whole.
        /// </summary>
        void MathAlgebraCommandsInit()
        {
            Commands.InfinityCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.InfinityCommand));

            Commands.AbsoluteCommand = new DelegateCommand<MathArea>(area =>
            {
                // The four fence commands differ only in their Open and Close strings; each passes
                // false, so the caret goes to the last anchor of the Mfenced.
                Mfenced math = new Mfenced();
                math.AddMAttribute(new Amstyle(MAttributeString.Open, "|"));
                math.AddMAttribute(new Amstyle(MAttributeString.Close, "|"));
                InputInnerAndUpdateCaret(area, math, false);
            });

            Commands.BraceCommand = new DelegateCommand<MathArea>(area =>
            {
                Mfenced math = new Mfenced();
                math.AddMAttribute(new Amstyle(MAttributeString.Open, "{"));
                math.AddMAttribute(new Amstyle(MAttributeString.Close, "}"));
                InputInnerAndUpdateCaret(area, math, false);
            });

            Commands.BracketCommand = new DelegateCommand<MathArea>(area =>
            {
                Mfenced math = new Mfenced();
                math.AddMAttribute(new Amstyle(MAttributeString.Open, "["));
                math.AddMAttribute(new Amstyle(MAttributeString.Close, "]"));
                InputInnerAndUpdateCaret(area, math, false);
            });

            Commands.ParenthesisCommand = new DelegateCommand<MathArea>(area =>
            {
                Mfenced math = new Mfenced();
                math.AddMAttribute(new Amstyle(MAttributeString.Open, "("));
                math.AddMAttribute(new Amstyle(MAttributeString.Close, ")"));
                InputInnerAndUpdateCaret(area, math, false);
            });

            // Arrangement and combination build an Msubsup with Mo "A" or "C" as base and use the
            // first-anchor helper, while the integral uses the last-anchor helper.
            Commands.ArrangementCommand = new DelegateCommand<MathArea>(area => InputMsubsupAndUpdateCaret(area, new Msubsup(new Mo("A"), new Mrow(), new Mrow())));

            Commands.CombinationCommand = new DelegateCommand<MathArea>(area => InputMsubsupAndUpdateCaret(area, new Msubsup(new Mo("C"), new Mrow(), new Mrow())));

            Commands.IntegrateCommand = new DelegateCommand<MathArea>(area => InputMsubsupAndUpdateCaretOnSup(area, new Msubsup(new Mo(OperatorSymbols.IntegrateCommand), new Mrow(), new Mrow())));

            // Same layout as CapitalPi: "n" in the upper row and "i = 1" in the lower row, with
            // the caret left where PerformInput places it.
            Commands.SumCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Munderover(new Mo(OperatorSymbols.SumCommand), new Mrow(new Mi("n")), new Mrow(new List<MathBase>() { new Mi("i"), new Mo("="), new Mn("1") }))));

            // Product gets two empty rows instead of the prefilled limits of Sum, and the caret is
            // still not moved into them.
            Commands.ProductCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Munderover(new Mo(OperatorSymbols.ProductCommand), new Mrow(), new Mrow())));

            // The Munder has Mo "lim" as base and an under-row of Mi "x", the ArrowRight operator
            // and the InfinityCommand operator, inserted without a caret move.
            Commands.LimitCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, new Munder(new Mo("lim"), new Mrow(new List<MathBase>() { new Mi("x"), new Mo(OperatorSymbols.ArrowRight), new Mo(OperatorSymbols.InfinityCommand) }))));
        }
        #endregion

        #region MathNumberCommandsInit
        /// <summary>
        /// Ten circled-number commands, each a single Mo from the matching OperatorSymbols member.
        /// </summary>
        void MathNumberCommandsInit()
        {
            Commands.CircleNumberOneCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberOne));

            Commands.CircleNumberTwoCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberTwo));

            Commands.CircleNumberThreeCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberThree));

            Commands.CircleNumberFourCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberFour));

            Commands.CircleNumberFiveCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberFive));

            Commands.CircleNumberSixCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberSix));

            Commands.CircleNumberSevenCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberSeven));

            Commands.CircleNumberEightCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberEight));

            Commands.CircleNumberNineCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberNine));

            Commands.CircleNumberTenCommand = new DelegateCommand<MathArea>(area => InputInnerTransaction(area, OperatorSymbols.CircleNumberTen));
        }
        #endregion

        #region tool method

        /// <summary>
        /// Inserts the Msubsup and moves the caret to the first entry of GetCaretAnchors, within
        /// one transaction so undo removes the node and restores the caret together.
        /// </summary>
        void InputMsubsupAndUpdateCaret(MathArea mathArea, Msubsup math)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                InputInner(area, math);
                transaction.Insert(SetPosition(area, new MathPosition() { CurrentMathRow = math.GetCaretAnchors().First() }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Same as the helper above except that the caret goes to the last anchor, which the
        /// integral commands use.
        /// </summary>
        void InputMsubsupAndUpdateCaretOnSup(MathArea mathArea, Msubsup math)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                InputInner(area, math);
                transaction.Insert(SetPosition(area, new MathPosition() { CurrentMathRow = math.GetCaretAnchors().Last() }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Inserts an underline Munder unless the caret row already sits in a Munder whose second
        /// child is an Mo with the same text; focus is restored in both cases.
        /// </summary>
        void InputMunderAndUpdateCaret(MathArea mathArea,string text)
        {
            MathArea area = GetMathArea(mathArea);
            var current = area.Caret.Position.CurrentMathRow;
            // The && short-circuits, so Contents[1] is read only when the parent is a Munder;
            // string.Equals here compares ordinally and is case-sensitive.
            if (current.Father is Munder && (current.Father.Contents[1] is Mo mo && mo.Text.Equals(text)))
            {
                // is not should input new Underline
            }
            else
            {
                // should input new Underline
                InputInnerAndUpdateCaret(area, new Munder(new Mrow(), new Mo(text), true));
            }
            // Runs whether or not anything was inserted, so the area regains focus even when the
            // command changes nothing.
            area.Focus();
        }

        /// <summary>
        /// Two separate InputInner calls inside one transaction: the Mi "log" is inserted first and
        /// the MLog after it, and a single undo step reverts both plus the caret move.
        /// </summary>
        void LogCommand(MathArea mathArea)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                MLog log = new MLog();
                InputInner(area, new Mi("log"));
                InputInner(area, log);

                // The caret move happens after both inputs, so its recorded before-position is
                // where the second insertion left the caret.
                transaction.Insert(SetPosition(area, new MathPosition() { CurrentMathRow = log.GetCaretAnchors().First() }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Builds an Msup carrying the MaxSize/NoMathSpace attribute and sends the caret to its
        /// last anchor.
        /// </summary>
        void PowerCommand(MathArea mathArea)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                var msuper = new Msup();
                msuper.AddMAttribute(new Amstyle(MAttributeString.MaxSize, MAttributeString.NoMathSpace));
                InputInner(area, msuper);
                transaction.Insert(SetPosition(area, new MathPosition() { CurrentMathRow = msuper.GetCaretAnchors().Last() }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// The Msup arrives with an empty base row and Mi "x" already in place, and no SetPosition
        /// follows, so the transaction holds only the input and the caret stays where PerformInput
        /// left it.
        /// </summary>
        void ExponentCommand(MathArea mathArea)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                var msuper = new Msup(new Mrow(), new Mi("x"));
                msuper.AddMAttribute(new Amstyle(MAttributeString.MaxSize, MAttributeString.NoMathSpace));
                InputInner(area, msuper);
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Each function command passes the name and "(" as the before-caret list and ")" as the
        /// after-caret list, so the three nodes are inserted in one PerformInput call.
        /// </summary>
        void SinCommand(MathArea mathArea) => CaretBackOneStepCommand(GetMathArea(mathArea), new List<MathBase>() { new Mi("sin"), new Mo("(") }, new List<MathBase>() { new Mo(")") });

        void SecCommand(MathArea mathArea) => CaretBackOneStepCommand(GetMathArea(mathArea), new List<MathBase>() { new Mi("sec"), new Mo("(") }, new List<MathBase>() { new Mo(")") });

        void CosCommand(MathArea mathArea) => CaretBackOneStepCommand(GetMathArea(mathArea), new List<MathBase>() { new Mi("cos"), new Mo("(") }, new List<MathBase>() { new Mo(")") });

        void CscCommand(MathArea mathArea) => CaretBackOneStepCommand(GetMathArea(mathArea), new List<MathBase>() { new Mi("csc"), new Mo("(") }, new List<MathBase>() { new Mo(")") });

        void TanCommand(MathArea mathArea) => CaretBackOneStepCommand(GetMathArea(mathArea), new List<MathBase>() { new Mi("tan"), new Mo("(") }, new List<MathBase>() { new Mo(")") });

        void CotCommand(MathArea mathArea) => CaretBackOneStepCommand(GetMathArea(mathArea), new List<MathBase>() { new Mi("cot"), new Mo("(") }, new List<MathBase>() { new Mo(")") });

        void LnCommand(MathArea mathArea) => CaretBackOneStepCommand(GetMathArea(mathArea), new List<MathBase>() { new Mi("ln"), new Mo("(") }, new List<MathBase>() { new Mo(")") });

        /// <summary>
        /// Concatenates both lists into one input and then sets the caret row to the parent of the
        /// last before-caret node, with CurrentIndex at that node's index. If PerformInput placed
        /// "sin", "(" and ")" at 0, 1 and 2 of an empty row, CurrentIndex becomes 1. The Father
        /// lookup runs after input, so it depends on insertion having attached the node to a row.
        /// </summary>
        void CaretBackOneStepCommand(MathArea mathArea, List<MathBase> beforeCaret, List<MathBase> afterCaret)
        {
            MathArea area = GetMathArea(mathArea);
            // UndoRedo, InputInner and SetPosition use the parameter directly while the commit
            // uses area; the callers here pass GetMathArea's result, so both refer to the same
            // area.
            using (IUndoRedoTransaction transaction = mathArea.UndoRedo.BeginTransaction())
            {
                var maths = new List<IMath>(beforeCaret);
                maths.AddRange(afterCaret);
                InputInner(mathArea, maths);
                transaction.Insert(SetPosition(mathArea, new MathPosition() { CurrentMathRow = beforeCaret.Last().Father, CurrentIndex = beforeCaret.Last().Father.Contents.IndexOf(beforeCaret.Last()) }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// The empty coefficient row and the Mfrac go in as one input, and the caret is sent to the
        /// coefficient row so typing starts before the fraction.
        /// </summary>
        void NxDivideYCommand(MathArea mathArea)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                MathBase coefficientRow = new Mrow();
                InputInner(area, new List<IMath>() { coefficientRow, new Mfrac() });
                transaction.Insert(SetPosition(area, new MathPosition() { CurrentMathRow = coefficientRow }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Toggles a dot over the symbol at the caret. If the caret row is an ISplitMerge, the
        /// caret moves up to that node's index in its parent. An Mn or Mi has its last Matom
        /// rewrapped in a new Mn or Mi under a Dot Mover tagged MinSize/SingleSymbol, while a node
        /// already tagged that way yields its first child, the undotted base. math stays null when
        /// neither case matches.
        /// </summary>
        void InfiniteLoopCommand(MathArea mathArea)
        {
            MathArea area = GetMathArea(mathArea);
            // Taken before the ISplitMerge adjustment, so the recorded CaretOperation starts from
            // where the user had the caret.
            MathPosition prePosition = area.Caret.Position.GetNewPosition();
            if (prePosition.CurrentMathRow is ISplitMerge split)
            {
                area.Caret.Position.CurrentMathRow = split.Father;
                area.Caret.Position.CurrentIndex = split.Father.Contents.IndexOf(split);
            }
            var width = area.Caret.Position.CurrentMath;
            if (width != null)
            {
                IMath math = null;
                if (width is Mn || width is Mi)
                {
                    var matom = width.Contents.Last() as Matom;
                    MathBase mi = null;
                    if (width is Mn)
                    {
                        mi = new Mn(matom);
                    }
                    if (width is Mi)
                    {
                        mi = new Mi(matom);
                    }
                    math = new Mover(mi, new Mo(OperatorSymbols.Dot));
                    math.AddMAttribute(new Amstyle(MAttributeString.MinSize, MAttributeString.SingleSymbol));
                    // The caret is placed inside the Mn or Mi at Contents.Count - 1, for example 1
                    // for a two-atom Mi, before SingleSymbolOperation performs its backward
                    // delete.
                    area.Caret.Position.CurrentMathRow = width;
                    area.Caret.Position.CurrentIndex = width.Contents.Count - 1;
                }
                else if (width.ContainMAttribute(MAttributeString.MinSize, MAttributeString.SingleSymbol))
                {
                    math = width.Contents[0];
                }
                SingleSymbolOperation(area, math, prePosition);
            }
            area.Focus();
        }

        /// <summary>
        /// Deletes backward once and inputs the replacement in one transaction, then records a
        /// CaretOperation from the supplied earlier position to the caret after input, so undo
        /// covers the delete, the input and the caret.
        /// </summary>
        void SingleSymbolOperation(MathArea mathArea, IMath math, MathPosition prePosition)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                mathArea.PerformDelete(System.Windows.Documents.LogicalDirection.Backward, true);
                InputInner(mathArea, math);
                MathPosition afterPosition = mathArea.Caret.Position;
                transaction.Insert(new CaretOperation(mathArea, prePosition, afterPosition));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Moves the caret at once and returns a CaretOperation holding the positions read before
        /// and after the move; callers insert the result into their open transaction so undo and
        /// redo can replay the move.
        /// </summary>
        IOperation SetPosition(MathArea mathArea, MathPosition position)
        {
            MathPosition prePosition = mathArea.Caret.Position;
            mathArea.Caret.SetPosition(position);
            MathPosition afterPosition = mathArea.Caret.Position;
            return new CaretOperation(mathArea, prePosition, afterPosition);
        }

        /// <summary>
        /// Overload chain: text becomes an Mo, a single node becomes a one-element list, and the
        /// list version does the transactional input.
        /// </summary>
        void InputInnerTransaction(MathArea mathArea, string text) => InputInnerTransaction(mathArea, new Mo(text));

        void InputInnerTransaction(MathArea mathArea, IMath math) => InputInnerTransaction(mathArea, new List<IMath>() { math });

        /// <summary>
        /// One transaction per call, so several nodes passed in one list are undone as a unit.
        /// </summary>
        void InputInnerTransaction(MathArea mathArea, List<IMath> maths)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                InputInner(area, maths);
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// These overloads mirror the transactional ones but open no transaction; callers that need
        /// undo grouping wrap them in their own.
        /// </summary>
        void InputInner(MathArea mathArea, string text) => InputInner(mathArea, new Mo(text));

        void InputInner(MathArea mathArea, IMath math) => InputInner(mathArea, new List<IMath>() { math });

        /// <summary>
        /// PerformInput receives the whole list at once with false as its second argument, and
        /// focus is returned to the area after every input.
        /// </summary>
        void InputInner(MathArea mathArea, List<IMath> maths)
        {
            MathArea area = GetMathArea(mathArea);
            area.PerformInput(maths, false);
            area.Focus();
        }

        /// <summary>
        /// Guard mirrors InputMunderAndUpdateCaret but checks for a Mover parent; if a Mover with
        /// the same accent text already encloses the caret row, only Focus runs.
        /// </summary>
        void InputMoverAndUpdateCaret(MathArea mathArea, string text)
        {
            MathArea area = GetMathArea(mathArea);
            var current = area.Caret.Position.CurrentMathRow;
            if (current.Father is Mover && (current.Father.Contents[1] is Mo mo && mo.Text.Equals(text)))
            {
                // is not should input new Mover
            }
            else
            {
                // should input new Mover
                InputInnerAndUpdateCaret(area, new Mover(new Mrow(), new Mo(text)));
            }
            area.Focus();
        }

        /// <summary>
        /// The first flag picks GetCaretAnchors().First() when true and Last() when false; the
        /// anchors are read after InputInner, inside the same transaction as the insertion.
        /// </summary>
        void InputInnerAndUpdateCaret(MathArea mathArea, IMath math, bool first = true)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                InputInner(area, math);
                transaction
                    .Insert(first ? SetPosition(area, new MathPosition() { CurrentMathRow = math.GetCaretAnchors().First() }) : SetPosition(area, new MathPosition() { CurrentMathRow = math.GetCaretAnchors().Last() }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Takes the first child of the node's first child and puts the caret in that node's first
        /// caret anchor; for the equation set this goes down through the fence's first child rather
        /// than to the fence itself.
        /// </summary>
        void InputEquationSetAndUpdateCaret(MathArea mathArea, IMath math)
        {
            MathArea area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                InputInner(area, math);
                var mtd = math.Contents[0].Contents[0];
                transaction.Insert(SetPosition(area, new MathPosition() { CurrentMathRow = mtd.GetCaretAnchors().First() }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Fills in missing rows and picks the caret slot: the caret goes to the lower row only
        /// when an upper part is given and no lower part is. Insertion is skipped entirely when the
        /// caret row's parent is any Munderover, whatever its operator, but focus is always
        /// restored.
        /// </summary>
        void InputMunderoverAndUpdateCaret(MathArea mathArea, string operation, MathBase upper = null, MathBase lower = null)
        {
            MathArea area = GetMathArea(mathArea);
            bool caretInUpper = true;
            if (lower == null)
            {
                lower = new Mrow();
                caretInUpper = false;
            }
            if (upper == null)
            {
                upper = new Mrow();
                caretInUpper = true;
            }
            // Unlike the Mover and Munder guards, this check ignores the operator text, so no
            // Munderover is ever inserted directly inside another one's row.
            if (!(area.Caret.Position.CurrentMathRow.Father is Munderover))
            {
                using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
                {
                    var munderover = new Munderover(new Mo(operation), upper, lower);
                    InputInner(area, munderover);
                    // Index 1 is the upper and 2 the lower part, matching the constructor order
                    // just above.
                    var position = new MathPosition() { CurrentMathRow = munderover.Contents[caretInUpper ? 1 : 2] };
                    transaction.Insert(SetPosition(area, position));
                    area.CommitOperationTransaction(transaction);
                }
            }
            area.Focus();
        }

        /// <summary>
        /// Same shape as LogCommand, but the leading Mi holds OperatorSymbols.ComplementSet before
        /// the MLog, and the caret goes to the MLog's first anchor.
        /// </summary>
        void ComplementSetCommand(MathArea mathArea)
        {
            var area = GetMathArea(mathArea);
            using (IUndoRedoTransaction transaction = area.UndoRedo.BeginTransaction())
            {
                MLog log = new MLog();
                InputInner(area, new Mi(OperatorSymbols.ComplementSet));
                InputInner(area, log);
                transaction.Insert(SetPosition(area, new MathPosition() { CurrentMathRow = log.GetCaretAnchors().First() }));
                area.CommitOperationTransaction(transaction);
            }
        }

        /// <summary>
        /// Returns the argument when it is not null and otherwise the area given to the
        /// constructor; if both are null the result is null.
        /// </summary>
        MathArea GetMathArea(MathArea area) => area ?? mathArea;

        #endregion
    }
}
