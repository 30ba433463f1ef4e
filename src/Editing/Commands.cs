/*
 * Holds one shared slot per editing action or symbol, each a static ICommand property that other
 * code assigns and reads. Nothing here creates a command, so every slot is null until something
 * assigns it. After that it holds whatever instance was assigned last. Each slot is independent:
 * assigning one changes no other. Code that fills these must run before any reader that needs a
 * non-null value.
 */
using System.Windows.Input;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// Being static, the class cannot be instantiated, so each property has a single value per
    /// application domain. Every window or control that reads a property sees the same instance as
    /// all the others.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Every property here is an auto-property with a public setter and no initializer, so it
        /// reads null until assigned. Any code can replace the value at any time, and no change
        /// event is raised. A reader that already took the old value, such as a binding evaluated
        /// once, keeps that old value.
        /// </summary>
        public static ICommand PlusCommand { get; set; }
        public static ICommand MinusCommand { get; set; }
        /// <summary>
        /// Nothing stops the same ICommand instance from being assigned to several properties. The
        /// class keeps no map or reverse lookup, so such duplicates are not detected or merged.
        /// </summary>
        public static ICommand TimesCommand { get; set; }
        public static ICommand DotMultiplyCommand { get; set; }
        public static ICommand DivideCommand { get; set; }
        public static ICommand PlusMinusCommand { get; set; }
        /// <summary>
        /// This property has the same type and accessors as its neighbours. Consumers tell the
        /// slots apart only by which property they read, not by anything stored in the value.
        /// </summary>
        public static ICommand BackSpaceCommand { get; set; }
        public static ICommand ThousandPercentCommand { get; set; }
        public static ICommand EqualCommand { get; set; }
        public static ICommand ApproEqualCommand { get; set; }
        public static ICommand NotEqualCommand { get; set; }
        public static ICommand BelongToCommand { get; set; }
        public static ICommand NotBelongToCommand { get; set; }
        public static ICommand LargerThanCommand { get; set; }
        public static ICommand LessThanCommand { get; set; }
        public static ICommand LargerOrEqualCommand { get; set; }
        public static ICommand LessOrEqualCommand { get; set; }
        public static ICommand UnionCommand { get; set; }
        public static ICommand IntersectionCommand { get; set; }
        public static ICommand EmptySetCommand { get; set; }

        /// <summary>
        /// The blank line above only groups the declarations. Properties before and after it behave
        /// identically, and the grouping has no effect at run time.
        /// </summary>
        public static ICommand PiCommand { get; set; }
        public static ICommand DegreeCommand { get; set; }
        public static ICommand AngleCommand { get; set; }
        public static ICommand DeltaCommand { get; set; }
        public static ICommand TriangleCommand { get; set; }
        public static ICommand CircleCommand { get; set; }
        public static ICommand ParallelogramCommand { get; set; }
        public static ICommand ParallelCommand { get; set; }
        public static ICommand VerticalCommand { get; set; }
        public static ICommand YinWeiCommand { get; set; }
        public static ICommand SuoYiCommand { get; set; }
        public static ICommand SimilarCommand { get; set; }
        public static ICommand FullEqualCommand { get; set; }
        public static ICommand IncludeCommand { get; set; }
        public static ICommand NotIncludeCommand { get; set; }
        public static ICommand AlphaCommand { get; set; }
        public static ICommand BetaCommand { get; set; }
        public static ICommand GammaCommand { get; set; }
        public static ICommand ThetaCommand { get; set; }
        public static ICommand MuCommand { get; set; }
        public static ICommand PhiCommand { get; set; }
        public static ICommand OmegaCommand { get; set; }
        public static ICommand XDivideYCommand { get; set; }
        public static ICommand XBevelDivideYCommand { get; set; }
        public static ICommand NxDivideYCommand { get; set; }
        /// <summary>
        /// A slot that is still null can be passed around without error. However, calling Execute
        /// or CanExecute on it throws NullReferenceException, so direct callers must check for null
        /// first.
        /// </summary>
        public static ICommand SqrtXCommand { get; set; }
        public static ICommand RootXCommand { get; set; }
        public static ICommand Root3Command { get; set; }
        public static ICommand Root2Command { get; set; }
        public static ICommand ASupCommand { get; set; }
        public static ICommand ASubSupCommand { get; set; }
        public static ICommand SingleSupCommand { get; set; }
        public static ICommand ASubCommand { get; set; }
        public static ICommand VectorCommand { get; set; }
        public static ICommand SemicircleCommand { get; set; }
        public static ICommand AbsoluteCommand { get; set; }
        public static ICommand BraceCommand { get; set; }
        public static ICommand BracketCommand { get; set; }
        public static ICommand ParenthesisCommand { get; set; }
        public static ICommand XBaCommand { get; set; }
        public static ICommand InfinityCommand { get; set; }
        public static ICommand InfiniteLoopCommand { get; set; }
        public static ICommand UpArrowCommand { get; set; }
        public static ICommand DownArrowCommand { get; set; }
        public static ICommand MoverCommand { get; set; }
        public static ICommand RightArrowCommand { get; set; }
        public static ICommand LeftArrowCommand { get; set; }
        public static ICommand UnderOverEqualCommand { get; set; }
        public static ICommand RightOverLeftCommand { get; set; }
        public static ICommand HeatOverEqualCommand { get; set; }
        public static ICommand HeatUnderEqualCommand { get; set; }
        /// <summary>
        /// A WPF command source whose Command is bound to a property that is still null has no
        /// command. It does nothing when activated rather than failing.
        /// </summary>
        public static ICommand SinCommand { get; set; }
        public static ICommand SecCommand { get; set; }
        public static ICommand CosCommand { get; set; }
        public static ICommand CscCommand { get; set; }
        public static ICommand TanCommand { get; set; }
        public static ICommand CotCommand { get; set; }
        public static ICommand LnCommand { get; set; }
        public static ICommand LogCommand { get; set; }
        public static ICommand ExponentCommand { get; set; }
        public static ICommand PowerCommand { get; set; }
        public static ICommand ArrangementCommand { get; set; }
        public static ICommand CombinationCommand { get; set; }
        public static ICommand SumCommand { get; set; }
        public static ICommand ProductCommand { get; set; }
        public static ICommand IntegrateCommand { get; set; }
        public static ICommand LimitCommand { get; set; }
        public static ICommand RightArrorSymbolCommand { get; set; }
        public static ICommand LeftArrorSymbolCommand { get; set; }
        public static ICommand DoubleHeadArrorSymbolCommand { get; set; }
        public static ICommand RightHollowArrorSymbolCommand { get; set; }
        public static ICommand DoubleHeadHollowArrorSymbolCommand { get; set; }
        public static ICommand ExistSymbolCommand { get; set; }
        public static ICommand AnySymbolCommand { get; set; }
        public static ICommand NegationCommand { get; set; }
        public static ICommand LogicalConjunctionCommand { get; set; }
        public static ICommand LogicalDisjunctionCommand { get; set; }
        public static ICommand ProperSubsetCommand { get; set; }
        public static ICommand LambdaLowCaseCommand { get; set; }
        public static ICommand XiLowCaseCommand { get; set; }
        public static ICommand RhoLowCaseCommand { get; set; }
        public static ICommand EtaLowCaseCommand { get; set; }
        public static ICommand SigmaLowCaseCommand { get; set; }
        public static ICommand EpsilonLowCaseCommand { get; set; }
        public static ICommand OmegaUpCaseCommand { get; set; }
        public static ICommand HatCommand { get; set; }
        public static ICommand UnderLineCommand { get; set; }
        public static ICommand EquationSetCommand { get; set; }
        public static ICommand SplashCommand { get; set; }
        public static ICommand VerticalSplashCommand { get; set; }
        public static ICommand ColonCommand { get; set; }
        public static ICommand ProportionalToCommand { get; set; }
        public static ICommand ApproximatelyEqualCommand { get; set; }
        public static ICommand IdenticallyEqualCommand { get; set; }
        public static ICommand MuchLessThanCommand { get; set; }
        public static ICommand MuchGreaterThanCommand { get; set; }
        public static ICommand SuperSetCommand { get; set; }
        public static ICommand SubSetCommand { get; set; }
        public static ICommand NeitherSubSetNorEqualCommand { get; set; }
        public static ICommand NeitherSuperSetNorEqualCommand { get; set; }
        public static ICommand SubSetNotEqualCommand { get; set; }
        public static ICommand SuperSetNotEqualCommand { get; set; }
        public static ICommand ParallelAndEqualCommand { get; set; }
        public static ICommand UpwardsArrowCommand { get; set; }
        public static ICommand HorizontalParallelogramCommand { get; set; }
        public static ICommand NablaCommand { get; set; }
        public static ICommand EulerNumberCommand { get; set; }
        public static ICommand LetterXCommand { get; set; }
        public static ICommand LetterYCommand { get; set; }
        public static ICommand HorizontalEllipsisCommand { get; set; }
        public static ICommand PercentCommand { get; set; }
        public static ICommand CheckCommand { get; set; }
        public static ICommand TinyChiCommand { get; set; }
        public static ICommand TinyKappaCommand { get; set; }
        public static ICommand TinyNuCommand { get; set; }
        public static ICommand TinyOmicronCommand { get; set; }
        public static ICommand TinyDeltaCommand { get; set; }
        public static ICommand TinyIotaCommand { get; set; }
        public static ICommand TinyZetaCommand { get; set; }
        public static ICommand TinyTauCommand { get; set; }
        public static ICommand TinyUpsilonCommand { get; set; }
        public static ICommand TinyPsiCommand { get; set; }
        /// <summary>
        /// The numbered properties that start here are separate named slots, not an indexed
        /// collection. Code that picks one from a number must map that number to the property name
        /// itself.
        /// </summary>
        public static ICommand CircleNumberOneCommand { get; set; }
        public static ICommand CircleNumberTwoCommand { get; set; }
        public static ICommand CircleNumberThreeCommand { get; set; }
        public static ICommand CircleNumberFourCommand { get; set; }
        public static ICommand CircleNumberFiveCommand { get; set; }
        public static ICommand CircleNumberSixCommand { get; set; }
        public static ICommand CircleNumberSevenCommand { get; set; }
        public static ICommand CircleNumberEightCommand { get; set; }
        public static ICommand CircleNumberNineCommand { get; set; }
        public static ICommand CircleNumberTenCommand { get; set; }
        /// <summary>
        /// Reading a property costs only a static field load. Callers that need the current value
        /// should read the property each time rather than caching it, because a later assignment is
        /// not announced.
        /// </summary>
        public static ICommand DoubleIntegralCommand { get; set; }
        public static ICommand CapitalPiCommand { get; set; }
        /// <summary>
        /// To add another command, add another property of the same shape. It will stay null, like
        /// the others, until some code assigns an ICommand to it.
        /// </summary>
        public static ICommand CompletementSetCommand { get; set; }
    }
}
