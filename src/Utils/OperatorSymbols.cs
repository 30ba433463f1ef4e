namespace Sytazo.Windows.MathEditor.Utils
{
    /// <summary>
    /// Symbol strings that can be inserted into a formula. The bracket and absolute-value entries
    /// are compile-time constants, so callers compile their values in, and changing one requires
    /// rebuilding every assembly that uses it. The rest are static readonly fields, read at run
    /// time. Many values are private-use code points, so they display as intended only in a font
    /// that maps those code points. Several entries share one value: OpenAbsolute and CloseAbsolute
    /// are both "|", and CapitalPi equals ProductCommand. Code that maps a string back to a member
    /// must therefore allow more than one match. Some other entries hold combining marks, and
    /// LetterX and LetterY hold characters that look like the Latin letters, so comparing them
    /// against typed text by value can fail even when the glyphs look identical.
    /// </summary>
    public static class OperatorSymbols
    {
        /// <summary>
        /// 大括号
        /// </summary>
        public const string OpenBrace = "{";

        /// <summary>
        /// 大括号
        /// </summary>
        public const string CloseBrace = "}";

        /// <summary>
        /// 中括号
        /// </summary>
        public const string LeftBracket = "[";

        /// <summary>
        /// 中括号
        /// </summary>
        public const string RightBracket = "]";

        /// <summary>
        /// 小括号
        /// </summary>
        public const string LeftParenthesis = "(";

        /// <summary>
        /// 小括号
        /// </summary>
        public const string RightParenthesis = ")";
        /// <summary>
        /// 绝对值(左)
        /// </summary>
        public const string OpenAbsolute = "|";

        /// <summary>
        /// 绝对值(右)
        /// </summary>
        public const string CloseAbsolute = "|";


        /// <summary>
        /// 加
        /// </summary>
        public static readonly string PlusCommand = "+";
        /// <summary>
        /// 减
        /// </summary>
        public static readonly string MinusCommand = "-";
        /// <summary>
        /// 乘x
        /// </summary>
        public static readonly string TimesCommand = "\uF0B4";
        /// <summary>
        /// 除
        /// </summary>
        public static readonly string DivideCommand = "\uF0B8";
        /// <summary>
        /// 正负
        /// </summary>
        public static readonly string PlusMinusCommand = "\uF0B1";
        /// <summary>
        /// 约等于
        /// </summary>
        public static readonly string ApproEqualCommand = "\uF0BB";
        /// <summary>
        /// 不等于
        /// </summary>
        public static readonly string NotEqualCommand = "\uF0B9";
        /// <summary>
        /// 大于
        /// </summary>
        public static readonly string LargerThanCommand = ">";
        /// <summary>
        /// 小于
        /// </summary>
        public static readonly string LessThanCommand = "<";
        /// <summary>
        /// 大于等于
        /// </summary>
        public static readonly string LargerOrEqualCommand = "≥";
        /// <summary>
        /// 小于等于
        /// </summary>
        public static readonly string LessOrEqualCommand = "≤";
        /// <summary>
        /// 并集
        /// </summary>
        public static readonly string UnionCommand = "∪";
        /// <summary>
        /// 交集
        /// </summary>
        public static readonly string IntersectionCommand = "∩";
        /// <summary>
        /// 属于
        /// </summary>
        public static readonly string BelongToCommand = "\uF0CE";
        /// <summary>
        /// 不属于
        /// </summary>
        public static readonly string NotBelongToCommand = "\uF0CF";
        /// <summary>
        /// 等于
        /// </summary>
        public static readonly string EqualCommand = "\uF03D";
        /// <summary>
        /// 空集
        /// </summary>
        public static readonly string EmptySetCommand = "∅";
        /// <summary>
        /// 圆周率
        /// </summary>
        public static readonly string PiCommand = "\uF070";
        /// <summary>
        /// 阿尔法
        /// </summary>
        public static readonly string AlphaCommand = "\uF061";
        /// <summary>
        /// 贝塔
        /// </summary>
        public static readonly string BetaCommand = "\uF062";
        /// <summary>
        /// 伽玛
        /// </summary>
        public static readonly string GammaCommand = "\uF067";
        /// <summary>
        /// 西塔、旭西
        /// </summary>
        public static readonly string ThetaCommand = "\uF071";
        /// <summary>
        /// 缪
        /// </summary>
        public static readonly string MuCommand = "\uF06D";
        /// <summary>
        /// 戴尔塔、得儿他
        /// </summary>
        public static readonly string DeltaCommand = "\uF044";
        /// <summary>
        /// 菲，一般大写
        /// </summary>
        public static readonly string PhiCommand = "\uF06A";
        /// <summary>
        /// 欧米伽
        /// </summary>
        public static readonly string OmegaCommand = "\uF077";
        /// <summary>
        /// 度数
        /// </summary>
        public static readonly string DegreeCommand = "\uF0B0";
        /// <summary>
        /// 角度
        /// </summary>
        public static readonly string AngleCommand = "∠";
        /// <summary>
        /// 无穷大
        /// </summary>
        public static readonly string InfinityCommand = "\uF0A5";
        /// <summary>
        /// 包含，左右开口朝内
        /// </summary>
        public static readonly string IncludeCommand = "\uF0CD";
        /// <summary>
        /// 不包含，左右开口朝外
        /// </summary>
        public static readonly string NotIncludeCommand = "\uF0CB";
        /// <summary>
        /// 点乘
        /// </summary>
        public static readonly string DotMultiplyCommand = "\uF0D7";
        /// <summary>
        /// 全等于
        /// </summary>
        public static readonly string FullEqualCommand = "≌";
        /// <summary>
        /// 垂直
        /// </summary>
        public static readonly string VerticalCommand = "\uF05E";
        /// <summary>
        /// 锁一，集合la
        /// </summary>
        public static readonly string SuoYiCommand = "\uF05C";
        /// <summary>
        /// 相似
        /// </summary>
        public static readonly string SimilarCommand = "∽";
        /// <summary>
        /// 求和，大写sigma
        /// </summary>
        public static readonly string SumCommand = "\uF0E5";
        /// <summary>
        /// 乘积，大写pi
        /// </summary>
        public static readonly string ProductCommand = "\uF0D5";
        /// <summary>
        /// 积分
        /// </summary>
        public static readonly string IntegrateCommand = "\uF0F2";
        /// <summary>
        /// 导数dot
        /// </summary>
        public static readonly string Dot = "˙";
        /// <summary>
        /// 向左的箭头
        /// </summary>
        public static readonly string ArrowLeft = "\uF0AC";
        /// <summary>
        /// 向右的箭头
        /// </summary>
        public static readonly string ArrowRight = "\uF0AE";
        /// <summary>
        /// 平均
        /// </summary>
        public static readonly string Average = "̅";
        /// <summary>
        /// 弧
        /// </summary>
        public static readonly string Semicircle = "͡";
        /// <summary>
        /// 帽子向上尖
        /// </summary>
        public static readonly string Hat = "̂";
        /// <summary>
        /// 弧顶朝下左侧弧
        /// </summary>
        public static readonly string LeftSemicircle = "︠";
        /// <summary>
        /// 弧顶朝下右侧弧
        /// </summary>
        public static readonly string RightSemicircle = "︡";
        /// <summary>
        /// 竖线、线段
        /// </summary>
        public static readonly string VerticalLine = "\uF07C";
        /// <summary>
        /// 向右向左两个箭头
        /// </summary>
        public static readonly string RightOverLeft = "⇌";
        /// <summary>
        /// 平行相等，两个等号2537
        /// </summary>
        public static readonly string Equal = "₌";
        /// <summary>
        /// 双箭头
        /// </summary>
        public static readonly string DoubleHeadArrow = "\uF0AB";
        /// <summary>
        /// 空心箭头
        /// </summary>
        public static readonly string RightHollowArrow = "\uF0DE";
        /// <summary>
        /// 双向空心箭头
        /// </summary>
        public static readonly string DoubleHeadHollowArrow = "\uF0DB";
        /// <summary>
        /// 存在符号
        /// </summary>
        public static readonly string ExistSymbol = "\uF024";
        /// <summary>
        /// 任意符号
        /// </summary>
        public static readonly string AnySymbol = "\uF022";
        /// <summary>
        /// 否定号
        /// </summary>
        public static readonly string Negation = "\uF0D8";
        /// <summary>
        /// 逻辑合取
        /// </summary>
        public static readonly string LogicalConjunction = "\uF0D9";
        /// <summary>
        /// 逻辑析取
        /// </summary>
        public static readonly string LogicalDisjunction = "\uF0DA";
        /// <summary>
        /// 真子集
        /// </summary>
        public static readonly string ProperSubset = "⫋";
        /// <summary>
        /// 兰布达
        /// </summary>
        public static readonly string LambdaLowCase = "\uF06C";
        /// <summary>
        /// 苦西
        /// </summary>
        public static readonly string XiLowCase = "\uF078";
        /// <summary>
        /// 柔
        /// </summary>
        public static readonly string RhoLowCase = "\uF072";
        /// <summary>
        /// 哀塔
        /// </summary>
        public static readonly string EtaLowCase = "\uF068";
        /// <summary>
        /// 西格玛
        /// </summary>
        public static readonly string SigmaLowCase = "\uF073";
        /// <summary>
        /// 伊普西隆
        /// </summary>
        public static readonly string EpsilonLowCase = "\uF065";
        /// <summary>
        /// 欧米伽大写
        /// </summary>
        public static readonly string OmegaUpCase = "\uF057";
        /// <summary>
        /// 三角形
        /// </summary>
        public static readonly string Triangle = "△";
        /// <summary>
        /// 平行四边形
        /// </summary>
        public static readonly string Parallelogram = "□";
        /// <summary>
        /// 圆
        /// </summary>
        public static readonly string Circle = "⊙";
        /// <summary>
        /// 斜上飞溅
        /// </summary>
        public static readonly string Splash = "\uF02F";
        /// <summary>
        /// 垂直向上飞溅
        /// </summary>
        public static readonly string VerticalSplash = "\uF0EF";
        /// <summary>
        /// 冒号
        /// </summary>
        public static readonly string Colon = "\uF03A";
        /// <summary>
        /// 正比于
        /// </summary>
        public static readonly string ProportionalTo = "\uF0B5";
        /// <summary>
        /// 约等于2
        /// </summary>
        public static readonly string ApproximatelyEqual = "\uF040";
        /// <summary>
        /// 恒等于
        /// </summary>
        public static readonly string IdenticallyEqual = "\uF0BA";
        /// <summary>
        /// 远小于
        /// </summary>
        public static readonly string MuchLessThan = "≪";
        /// <summary>
        /// 远大于
        /// </summary>
        public static readonly string MuchGreaterThan = "≫";
        /// <summary>
        /// 超集
        /// </summary>
        public static readonly string SuperSet = "\uF0CA";
        /// <summary>
        /// 子集
        /// </summary>
        public static readonly string SubSet = "\uF0CC";
        /// <summary>
        /// 非子集非等
        /// </summary>
        public static readonly string NeitherSubSetNorEqual = "⊈";
        /// <summary>
        /// 非超集非等
        /// </summary>
        public static readonly string NeitherSuperSetNorEqual = "⊉";
        /// <summary>
        /// 子集非等
        /// </summary>
        public static readonly string SubSetNotEqual = "⊊";
        /// <summary>
        /// 超集非等
        /// </summary>
        public static readonly string SuperSetNotEqual = "⊋";
        /// <summary>
        /// ∥
        /// </summary>
        public static readonly string ParallelAndEqual = "\uE002";
        /// <summary>
        /// 上升箭头
        /// </summary>
        public static readonly string UpwardsArrow = "\uF0AD";
        /// <summary>
        /// 空心菱形
        /// </summary>
        public static readonly string HorizontalParallelogram = "▱";
        /// <summary>
        /// 梯度
        /// </summary>
        public static readonly string Nabla = "∇";
        /// <summary>
        /// 欧拉数
        /// </summary>
        public static readonly string EulerNumber = "ℯ";
        /// <summary>
        /// 小写x
        /// </summary>
        public static readonly string LetterX = "х";
        /// <summary>
        /// 小写y
        /// </summary>
        public static readonly string LetterY = "у";
        /// <summary>
        /// 水平切除号
        /// </summary>
        public static readonly string HorizontalEllipsis = "\uF0BC";
        /// <summary>
        /// 百分比
        /// </summary>
        public static readonly string Percent = "%";
        /// <summary>
        /// 对勾
        /// </summary>
        public static readonly string Check = "✓";
        /// <summary>
        /// 小写χ
        /// </summary>
        public static readonly string TinyChi = "\uF063";
        /// <summary>
        /// 小写κ
        /// </summary>
        public static readonly string TinyKappa = "\uF06B";
        /// <summary>
        /// 小写ν
        /// </summary>
        public static readonly string TinyNu = "\uF06E";
        /// <summary>
        /// 小写ο
        /// </summary>
        public static readonly string TinyOmicron = "\uF06F";
        /// <summary>
        /// 小写δ
        /// </summary>
        public static readonly string TinyDelta = "\uF064";
        /// <summary>
        /// 小写ι
        /// </summary>
        public static readonly string TinyIota = "\uF069";
        /// <summary>
        /// 小写ζ
        /// </summary>
        public static readonly string TinyZeta = "\uF07A";
        /// <summary>
        /// 小写τ
        /// </summary>
        public static readonly string TinyTau = "\uF074";
        /// <summary>
        /// 小写υ
        /// </summary>
        public static readonly string TinyUpsilon = "\uF075";
        /// <summary>
        /// 小写ψ
        /// </summary>
        public static readonly string TinyPsi = "\uF079";
        /// <summary>
        /// 1圆圈中
        /// </summary>
        public static readonly string CircleNumberOne = "①";
        /// <summary>
        /// 2圆圈中
        /// </summary>
        public static readonly string CircleNumberTwo = "②";
        /// <summary>
        /// 3圆圈中
        /// </summary>
        public static readonly string CircleNumberThree = "③";
        /// <summary>
        /// 4圆圈中
        /// </summary>
        public static readonly string CircleNumberFour = "④";
        /// <summary>
        /// 5圆圈中
        /// </summary>
        public static readonly string CircleNumberFive = "⑤";
        /// <summary>
        /// 6圆圈中
        /// </summary>
        public static readonly string CircleNumberSix = "⑥";
        /// <summary>
        /// 7圆圈中
        /// </summary>
        public static readonly string CircleNumberSeven = "⑦";
        /// <summary>
        /// 8圆圈中
        /// </summary>
        public static readonly string CircleNumberEight = "⑧";
        /// <summary>
        /// 9圆圈中
        /// </summary>
        public static readonly string CircleNumberNine = "⑨";
        /// <summary>
        /// 10圆圈中
        /// </summary>
        public static readonly string CircleNumberTen = "⑩";
        /// <summary>
        /// 二重积分
        /// </summary>
        public static readonly string DoubleIntegral = "∬";
        /// <summary>
        /// 大写pi，此symbol和ProductCommand是一样的
        /// </summary>
        public static readonly string CapitalPi = "\uF0D5";
        /// <summary>
        /// 补集
        /// </summary>
        public static readonly string ComplementSet = "∁";
    }
}
