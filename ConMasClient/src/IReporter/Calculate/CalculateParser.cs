/*
 * Turns the token stream of one formula into a tree of INode objects by recursive descent. Parse
 * stores the lexer, loads the first token into _token and descends through a chain of precedence
 * levels: comparisons, then + and -, then * / and mod, then unary signs, then single values. Each
 * level reads _token to decide what to do and calls GetToken to consume it, so every method starts
 * with its first token already loaded and returns with the token after its construct loaded.
 * Identifiers are matched case-insensitively against the supported function names, and each
 * function has a handler that checks its parentheses and commas with CheckToken and builds the
 * node. Range arguments written as from:to go through GetRangeToNode, which turns numeric ends
 * into identifiers and carries a sheet name from the start of a range to its end.
 */
using System;
using System.Text;

using IReporter.Calculate.Node;

namespace IReporter.Calculate
{
    /// <summary>
    /// 計算機能のパーサー
    /// </summary>
    public class CalculateParser : AbstractParser
    {
        #region " メンバ変数 "

        /// <summary>
        /// 字句解析器
        /// </summary>
        private ILexer _lexer = null;

        /// <summary>
        /// トークン
        /// </summary>
        private Token _token = null;

        #endregion

        #region " メソッド "

        /// <summary>
        /// 構文解析
        /// </summary>
        /// <param name="lexer">字句解析器</param>
        /// <returns>構文木（の根ノード）</returns>
        public override INode Parse(ILexer lexer)
        {
            // The lexer is kept in a field because every parsing method pulls tokens through
            // GetToken. A parser instance therefore handles one formula at a time, and calling
            // Parse again replaces the previous lexer.
            _lexer = lexer;

            // Loads the first token into _token. Every parse method assumes the current token is
            // already the first token of the construct it parses.
            GetToken();

            // Returns the tree once the top-level expression ends. Whatever token stopped it, EOF
            // or anything else, is left in _token.
            return ParseExpression();
        }

        /// <summary>
        /// デバッグ用：字句解析情報の出力
        /// </summary>
        /// <param name="text">計算式</param>
        public override void DebugOutLexicalInformation(string text)
        {
            // Uses a separate lexer over the text, so the parser's own _lexer and _token are not
            // touched.
            ILexer lexer = new CalculateLexer(text);

            // トークンの取得
            Token token = lexer.GetToken();
            // Reads tokens until an EOF token arrives, so this loop depends on the lexer producing
            // EOF for any input.
            while (token.Type != TokenType.EOF)
            {
                token = lexer.GetToken();
            }
        }

        /// <summary>
        /// デバッグ用：構文解析情報の出力
        /// </summary>
        /// <param name="node">構文木</param>
        /// <param name="text">計算式</param>
        public override void DebugOutParsingInformation(INode node, string text)
        {
            // The node tree writes its description into this builder, starting at depth 0.
            StringBuilder debugMessage = new StringBuilder();

            // 構文情報の出力
            node.PrintNode(0, debugMessage);
        }
        #endregion

        #region " プライベートメソッド "

        /// <summary>
        /// 次のトークンを取得する
        /// </summary>
        private void GetToken()
        {
            // The only place where _token advances; every token consumed by the parsing methods
            // passes through here.
            _token = _lexer.GetToken();
        }

        #region "非終端処理群"
        /// <summary>
        /// 式の解析
        /// </summary>
        /// <returns>式の解析ノード</returns>
        private INode ParseExpression()
        {
            // Entry to the precedence chain. The levels from here down to
            // ParseBitLogicalConjunctionExpression only forward to the next level, so equality is
            // the first level that looks at operators.
            return ParseAssignmentExpression();
        }

        /// <summary>
        /// 代入式の解析
        /// </summary>
        /// <returns>代入式の解析ノード</returns>
        private INode ParseAssignmentExpression()
        {
            // Forwards directly; no assignment operator is parsed.
            return ParseLogicalDisjunctionExpression();
        }

        /// <summary>
        /// 論理和式の解析
        /// </summary>
        /// <returns>論理和式の解析ノード</returns>
        private INode ParseLogicalDisjunctionExpression()
        {
            // Forwards directly; logical OR is only reachable through the OR function.
            return ParseLogicalConjunctionExpression();
        }

        /// <summary>
        /// 論理積式の解析
        /// </summary>
        /// <returns>論理積式の解析影ノード</returns>
        private INode ParseLogicalConjunctionExpression()
        {
            // Forwards directly; logical AND is only reachable through the AND function.
            return ParseBitLogicalDisjunctionExpression();
        }

        /// <summary>
        /// ビット論理和式の解析
        /// </summary>
        /// <returns>ビット論理和式の解析ノード</returns>
        private INode ParseBitLogicalDisjunctionExpression()
        {
            // This level and the next two forward without reading or consuming any token, so no
            // bitwise operator is handled in this parser.
            return ParseBitExclusiveDisjunctionExpression();
        }

        /// <summary>
        /// ビット排他的論理和式の解析
        /// </summary>
        /// <returns>ビット排他的論理和式の解析ノード</returns>
        private INode ParseBitExclusiveDisjunctionExpression()
        {
            return ParseBitLogicalConjunctionExpression();
        }

        /// <summary>
        /// ビット論理積式の解析
        /// </summary>
        /// <returns>ビット論理積式の解析ノード</returns>
        private INode ParseBitLogicalConjunctionExpression()
        {
            return ParseEqualExpression();
        }

        /// <summary>
        /// 等式の評価
        /// </summary>
        /// <returns>等式の解析ノード</returns>
        private INode ParseEqualExpression()
        {
            // The left operand is a full relational-level expression, so <, <=, > and >= bind
            // tighter than equality: A1<2=TRUE compares (A1<2) with TRUE.
            INode node = ParseGreaterThanExpression();

            // A switch rather than a loop, so at most one equality operator is taken. In 1=1=1 the
            // second '=' is left in _token for the caller.
            switch (_token.Type)
            {
                case TokenType.Equal:
                    // Consumes the operator before the right operand is parsed, so the right side
                    // starts on its own first token.
                    GetToken();
                    INode right = ParseGreaterThanExpression();
                    node = new EqualNode(node, right);
                    break;
                case TokenType.NotEqual:
                    GetToken();
                    right = ParseGreaterThanExpression();
                    node = new NotEqualNode(node, right);
                    break;
            }
            return node;
        }

        /// <summary>
        /// 不等号式の評価
        /// </summary>
        /// <returns>不等号式の解析ノード</returns>
        private INode ParseGreaterThanExpression()
        {
            // Follows the same single-step pattern as equality: only one of <, <=, > and >= is
            // consumed. Both operands come from the additive chain, so arithmetic is done before
            // comparing: A1+1>B1 compares A1+1 with B1.
            INode node = ParseBitShiftingExpression();

            switch (_token.Type)
            {
                case TokenType.LessThan:
                    GetToken();
                    INode right = ParseBitShiftingExpression();
                    node = new LessThanNode(node, right);
                    break;
                case TokenType.LessEqual:
                    GetToken();
                    right = ParseBitShiftingExpression();
                    node = new LessEqualNode(node, right);
                    break;
                case TokenType.GreaterThan:
                    GetToken();
                    right = ParseBitShiftingExpression();
                    node = new GreaterThanNode(node, right);
                    break;
                case TokenType.GreaterEqual:
                    GetToken();
                    right = ParseBitShiftingExpression();
                    node = new GreaterEqualNode(node, right);
                    break;
            }

            return node;
        }

        /// <summary>
        /// シフト演算式の評価
        /// </summary>
        /// <returns>シフト演算式の解析ノード</returns>
        private INode ParseBitShiftingExpression()
        {
            // Forwards directly; no shift operator is parsed.
            return ParseAdditiveExpression();
        }

        /// <summary>
        /// 加算式の評価
        /// </summary>
        /// <returns>加算／減算式の解析／ノード</returns>
        private INode ParseAdditiveExpression()
        {
            // The left operand comes from ParseMultiplicativeExpression, which is why * and /
            // already bind tighter than + and -.
            INode node = ParseMultiplicativeExpression();

            for (; ; )
            {
                // The operator type is saved here because GetToken below replaces _token before
                // the node type is chosen.
                TokenType type = _token.Type;

                switch (_token.Type)
                {
                    case TokenType.Plus:
                    case TokenType.Minus:
                        GetToken();

                        // Looping and wrapping the existing node makes + and - left-associative.
                        // For example, 10-4-3 becomes Minus(Minus(10,4),3), which is 3 and not 9.
                        INode right = ParseMultiplicativeExpression();

                        if (type == TokenType.Plus)
                        {
                            node = new PlusNode(node, right);
                        }
                        else
                        {
                            node = new MinusNode(node, right);
                        }
                        break;
                    default:
                        // Any token other than + or - ends the additive chain without being
                        // consumed.
                        return node;
                }
            }
        }

        /// <summary>
        /// 乗除算式の解析
        /// </summary>
        /// <returns>乗除算式の解析ノード</returns>
        private INode ParseMultiplicativeExpression()
        {
            // Operands come from the unary level, so a sign binds tighter than *, / and mod: -2*3
            // is Multiply(Negative(2),3).
            INode node = ParseUnaryExpression();
            for (; ; )
            {
                TokenType type = _token.Type;

                switch (_token.Type)
                {
                    case TokenType.Asterisk:
                    case TokenType.Slash:
                    // The Mod token is a third multiplicative operator with the same precedence as
                    // * and /.
                    case TokenType.Mod:
                        GetToken();

                        // 単項式を解析する（値を取得する）
                        INode right = ParseUnaryExpression();

                        // Chooses the node from the saved type. The tree is built left to right as
                        // in the additive chain: 8/4/2 becomes Divide(Divide(8,4),2), which is 1.
                        if (type == TokenType.Asterisk)
                        {
                            node = new MultiplyNode(node, right);
                        }
                        else if (type == TokenType.Slash)
                        {
                            node = new DivideNode(node, right);
                        }
                        else
                        {
                            node = new ModNode(node, right);
                        }
                        break;

                    default:
                        // Any other token ends the chain and stays current for the level above.
                        return node;
                }
            }
        }

        /// <summary>
        /// 単項式の評価
        /// </summary>
        /// <returns>単項式の解析ノード</returns>
        INode ParseUnaryExpression()
        {
            INode result;
            // Signs recurse, so they may repeat: --5 becomes Negative(Negative(5)) and +-5 becomes
            // Positive(Negative(5)).
            switch (_token.Type)
            {
                case TokenType.Plus:
                    GetToken();
                    result = ParseUnaryExpression();
                    result = new PositiveNode(result);
                    break;

                case TokenType.Minus:
                    GetToken();
                    result = ParseUnaryExpression();
                    result = new NegativeNode(result);
                    break;
                default:
                    // Without a leading sign, the current token has to start a value.
                    result = ParseFactorExpression();
                    break;
            }
            return result;
        }

        /// <summary>
        /// 値の解析
        /// </summary>
        /// <returns>値の解析結果</returns>
        private INode ParseFactorExpression()
        {
            INode result;

            // Dispatches on the current token. Every branch consumes what it used, so the caller
            // sees the token after the value.
            switch (_token.Type)
            {
                case TokenType.Number:
                    // The token value is unboxed as decimal, so the lexer must store numbers as
                    // boxed decimals; any other boxed type throws InvalidCastException here.
                    result = new NumberNode((decimal)_token.Value);
                    GetToken();
                    break;

                case TokenType.String:
                    result = new StringNode((string)_token.Value);
                    GetToken();
                    break;

                case TokenType.Boolean:
                    // bool.Parse accepts the text regardless of case (True, FALSE) and throws
                    // FormatException for any other text.
                    result = new BoolNode(bool.Parse((string)_token.Value));
                    GetToken();
                    break;

                case TokenType.Identifier:
                    // No GetToken here, because the identifier handler consumes the name and its
                    // arguments itself.
                    result = ParseIdentifierExpression();
                    break;

                case TokenType.OpenParen:
                    // Consumes '(' here; ParseParenthesesExpression then requires the matching
                    // ')'.
                    GetToken();
                    result = ParseParenthesesExpression();
                    break;

                default:
                    // Any other token, such as ')' or EOF where a value was expected, produces a
                    // null operand. The token is not consumed, and the caller receives null.
                    result = null;
                    break;
            }

            return result;
        }

        /// <summary>
        /// 識別子の解析
        /// </summary>
        /// <returns>識別子の解析結果</returns>
        private INode ParseIdentifierExpression()
        {
            INode node = null;
            // The name is read before any GetToken, because each branch below consumes the
            // identifier token.
            string name = (string)_token.Value;
            // Lower-casing makes function names case-insensitive, so SUM, Sum and sum all match.
            // ToLower without arguments uses the current culture.
            name = name.ToLower();

            // 識別子別の解析
            switch (name)
            {
                // Each function case first consumes the name, so the specific handler starts on
                // the '(' it checks for.
                case "stddev": // STDDEV
                    GetToken();
                    node = ParseAggregateFunctionExpression(new StdevpNode());
                    break;
                case "function": // Function
                    GetToken();
                    // Goes to ParseFunctionExpression, which expects exactly three comma-separated
                    // arguments.
                    node = ParseFunctionExpression();
                    break;
                // if関係
                case "if": // IF
                    GetToken();
                    node = ParseIfExpression();
                    break;
                case "and": // AND
                    GetToken();
                    node = ParseAndExpression();
                    break;
                case "or": // OR
                    GetToken();
                    node = ParseOrExpression();
                    break;
                case "iferror": // IFERROR
                    GetToken();
                    node = ParseIfErrorExpression();
                    break;
                // 範囲計算関数
                case "avedev": // AVEDEV
                    GetToken();
                    // The plain aggregates share ParseAggregateFunctionExpression, which fills the
                    // fresh node passed in with its argument list and returns that same node.
                    node = ParseAggregateFunctionExpression(new AvedevNode());
                    break;
                case "average": // AVERAGE
                    GetToken();
                    node = ParseAggregateFunctionExpression(new AverageNode());
                    break;
                case "averagea": // AVERAGEA
                    GetToken();
                    node = ParseAggregateFunctionExpression(new AverageaNode());
                    break;
                case "averageif": // AVERAGEIF
                    GetToken();
                    // Conditional functions have fixed argument shapes and each gets its own
                    // handler instead of the shared aggregate one.
                    node = ParseAverageifExpression();
                    break;
                case "averageifs": // AVERAGEIFS
                    GetToken();
                    node = ParseAverageifsExpression();
                    break;
                case "count": // COUNT
                    GetToken();
                    node = ParseAggregateFunctionExpression(new CountNode());
                    break;
                case "counta": // COUNTA
                    GetToken();
                    node = ParseAggregateFunctionExpression(new CountaNode());
                    break;
                case "countblank": // COUNTBLANK
                    GetToken();
                    node = ParseCountblankExpression();
                    break;
                case "countif": // COUNTIF
                    GetToken();
                    node = ParseCountifExpression();
                    break;
                case "max": // MAX
                    GetToken();
                    node = ParseAggregateFunctionExpression(new MaxNode());
                    break;
                case "maxa": // MAXA
                    GetToken();
                    node = ParseAggregateFunctionExpression(new MaxaNode());
                    break;
                case "median": // MEDIAN
                    GetToken();
                    node = ParseAggregateFunctionExpression(new MedianNode());
                    break;
                case "min": // MIN
                    GetToken();
                    node = ParseAggregateFunctionExpression(new MinNode());
                    break;
                case "mina": // MINA
                    GetToken();
                    node = ParseAggregateFunctionExpression(new MinaNode());
                    break;
                case "mode": // MODE
                    GetToken();
                    node = ParseAggregateFunctionExpression(new ModeNode());
                    break;
                case "percentrank": // PERCENTRANK
                    GetToken();
                    node = ParsePercentrankExpression();
                    break;
                case "stdev": // STDEV
                    GetToken();
                    node = ParseAggregateFunctionExpression(new StdevNode());
                    break;
                case "stdeva": // STDEVA
                    GetToken();
                    node = ParseAggregateFunctionExpression(new StdevaNode());
                    break;
                case "stdevp": // STDEVP
                    GetToken();
                    node = ParseAggregateFunctionExpression(new StdevpNode());
                    break;
                case "stdevpa": // STDEVPA
                    GetToken();
                    node = ParseAggregateFunctionExpression(new StdevpaNode());
                    break;
                // 数学／三角関数
                case "abs": // ABS
                    GetToken();
                    node = ParseAbsExpression();
                    break;
                case "sqrt": // SQRT
                    GetToken();
                    node = ParseSqrtExpression();
                    break;

                // 範囲参照計算関数
                case "round": // ROUND
                    GetToken();
                    node = ParseRoundExpression();
                    break;
                case "rounddown": // ROUNDDOWN
                    GetToken();
                    node = ParseRounddownExpression();
                    break;
                case "roundup": // ROUNDUP
                    GetToken();
                    node = ParseRoundupExpression();
                    break;
                case "sum": // SUM
                    GetToken();
                    node = ParseAggregateFunctionExpression(new SumNode());
                    break;
                case "sumif": // SUMIF
                    GetToken();
                    node = ParseSumifExpression();
                    break;
                case "sumifs": // SUMIFS
                    GetToken();
                    node = ParseSumifsExpression();
                    break;
                // 列参照計算関数
                case "areas": // AREAS
                    GetToken();
                    node = ParseAreasExpression();
                    break;
                case "lookup": // LOOKUP
                    GetToken();
                    node = ParseLookupExpression();
                    break;
                case "vlookup": // VLOOKUP
                    GetToken();
                    node = ParseVlookupExpression();
                    break;
                // 文字列計算
                case "asc": // ASC
                    GetToken();
                    node = ParseAscExpression();
                    break;
                case "concatenate": // CONCATENATE
                    GetToken();
                    node = ParseConcatenateExpression();
                    break;
                case "left": // LEFT
                    GetToken();
                    node = ParseLeftExpression();
                    break;
                case "len": // LEN
                    GetToken();
                    node = ParseLenExpression();
                    break;
                case "mid": // MID
                    GetToken();
                    node = ParseMidExpression();
                    break;
                case "right": // RIGHT
                    GetToken();
                    node = ParseRightExpression();
                    break;
                // 日付処理関数
                case "edate": // EDATE
                    GetToken();
                    node = ParseEdateExpression();
                    break;

                // 指数計算関数
                case "power": // POWER
                    GetToken();
                    node = ParsePowerExpression();
                    break;

                default:
                    // Unknown names become references. The node keeps the token's original
                    // spelling, not the lower-cased name used for matching.
                    node = new IdentifierNode((string)_token.Value);
                    GetToken();
                    // Only a following '(' separates an unsupported function from a reference:
                    // FOO(1) throws, while FOO alone becomes an IdentifierNode. The error message
                    // shows the lower-cased name.
                    if (_token.Type == TokenType.OpenParen)
                    {
                        throw new ParseException($"未対応関数が指定されました（{name}）");
                    }
                    break;
            }

            return node;
        }

        #region "if関係"
        /// <summary>
        /// IF関数の解析
        /// </summary>
        /// <returns>IF関数の解析結果</returns>
        private INode ParseIfExpression()
        {
            // This name appears only in CheckToken error messages.
            string functionName = "ParseIfExpression";

            // '(' trueFalse (',' trueFormula ',' falseFormula)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // trueFalseをparseする
            INode trueFalseNode = ParseExpression();

            // trueFormula
            INode trueResultNode = new BoolNode(true);
            // Both results default to booleans. IF(A1>0) yields TRUE or FALSE, and IF(A1>0,"ok")
            // yields "ok" or FALSE.
            INode falseResultNode = new BoolNode(false);
            // A comma after the condition starts the true branch, and a false branch can only
            // follow a true branch.
            if (_token.Type == TokenType.Comma)
            {
                GetToken();
                trueResultNode = ParseExpression();

                if (_token.Type == TokenType.Comma)
                {
                    GetToken();
                    falseResultNode = ParseExpression();
                }
            }

            // Whichever form was used, the call must end with ')' or ParseException is thrown.
            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new IfNode(trueFalseNode, trueResultNode, falseResultNode);
        }

        /// <summary>
        /// AND関数の解析
        /// </summary>
        /// <returns>AND関数の解析結果</returns>
        private INode ParseAndExpression()
        {
            string functionName = "ParseAndExpression";

            // '(' trueFalse (',' trueFalse)* ')'
            var trueFalseNodes = new System.Collections.Generic.List<INode>();

            // '(' is only checked here, not consumed. The first GetToken in the loop consumes it,
            // and each later pass consumes a ','.
            CheckToken(TokenType.OpenParen, functionName);

            // The do-while always parses at least one argument. AND() reaches
            // ParseFactorExpression on ')' and adds a null entry, and the closing check still
            // passes.
            do
            {
                GetToken();

                INode trueFalseNode = ParseExpression();

                trueFalseNodes.Add(trueFalseNode);
            }
            while (_token.Type == TokenType.Comma);

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new AndNode(trueFalseNodes);
        }

        /// <summary>
        /// OR関数の解析
        /// </summary>
        /// <returns>OR関数の解析結果</returns>
        private INode ParseOrExpression()
        {
            string functionName = "ParseOrExpression";

            // '(' trueFalse (',' trueFalse)* ')'
            var trueFalseNodes = new System.Collections.Generic.List<INode>();

            // Uses the same list pattern as AND: the loop's first GetToken consumes '(' and each
            // later pass consumes a ','.
            CheckToken(TokenType.OpenParen, functionName);

            do
            {
                GetToken();

                INode trueFalseNode = ParseExpression();

                trueFalseNodes.Add(trueFalseNode);
            }
            while (_token.Type == TokenType.Comma);

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new OrNode(trueFalseNodes);
        }

        /// <summary>
        /// IFERROR関数の解析
        /// </summary>
        /// <returns>IFERROR関数の解析結果</returns>
        private INode ParseIfErrorExpression()
        {
            string functionName = "ParseIfErrorExpression";

            // '(' formula ',' errorFormula ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // formulaをparseする
            INode formulaNode = ParseExpression();

            // errorFormula
            CheckToken(TokenType.Comma, functionName);
            GetToken();
            // The fallback expression is required, unlike IF's branches. IFERROR(A1/B1) fails the
            // comma check with ParseException.
            var errorFormulaNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new IfErrorNode(formulaNode, errorFormulaNode);
        }
        #endregion "if関係"
        #region "範囲計算関数"
        /// <summary>
        /// 関数の解析
        /// </summary>
        /// <param name="node">関数型のインターフェース</param>
        /// <returns>関数の解析結果</returns>
        private INode ParseAggregateFunctionExpression(IAggregateFunctionNode node)
        {
            // Error messages include the concrete node type, for example
            // ParseArgListExpression(SumNode).
            var functionName = $"ParseArgListExpression({node.GetType().Name})";

            // '(' ref (',' ref)* ')'
            CheckToken(TokenType.OpenParen, functionName);

            // Each pass consumes '(' or ',' first, then reads one argument, which is either a
            // single expression or from:to.
            do
            {
                GetToken();

                var rangeFromNode = ParseExpression();
                var weltadorArgNodes = new WeltadorArgNodes();
                // A single argument sets only RangeFrom. RangeTo keeps whatever WeltadorArgNodes starts
                // with, and numbers are not converted to identifiers as they are in the from:to
                // branch.
                weltadorArgNodes.RangeFrom = rangeFromNode;
                if (_token.Type == TokenType.Colon)
                {
                    GetToken();
                    INode rangeToNode = ParseExpression();
                    // GetRangeToNode may replace both ends, the start through ref, so both are
                    // stored again afterwards. For example, a number token such as 3 used as an
                    // end becomes an identifier holding the decimal's text.
                    rangeToNode = GetRangeToNode(rangeToNode, ref rangeFromNode);
                    weltadorArgNodes.RangeFrom = rangeFromNode;
                    weltadorArgNodes.RangeTo = rangeToNode;
                }

                // Arguments are appended in source order to the same node that is returned, so
                // SUM(A1,B1:B3) holds two entries.
                node.AddWeltadorArgNodes(weltadorArgNodes);
            }
            while (_token.Type == TokenType.Comma);

            // The loop stops on the first token that is not a comma, and that token must be ')'.
            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return node;
        }

        /// <summary>
        /// AVERAGEIF関数の解析
        /// </summary>
        /// <returns>AVERAGEIF関数の解析結果</returns>
        private INode ParseAverageifExpression()
        {
            string functionName = "ParseAverageifExpression";

            // '(' ref ',' value (',' ref)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // The criteria range is read first. A bare reference is made into a one-cell range by
            // passing the same node as both ends.
            var rangeNode = ParseExpression();
            INode rangeRightNode;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode rangeRightNode2 = ParseExpression();
                rangeRightNode = GetRangeToNode(rangeRightNode2, ref rangeNode);
            }
            else
            {
                // With the same node as both ends, a number becomes two separate IdentifierNodes
                // with equal text, while an identifier stays one object shared by both ends.
                rangeRightNode = GetRangeToNode(rangeNode, ref rangeNode);

            }

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            var valueNode = ParseExpression();

            INode avgNode;
            INode avgRightNode;

            // An optional third argument supplies the averaged range, with or without a from:to
            // form.
            if (_token.Type == TokenType.Comma)
            {
                GetToken();

                avgNode = ParseExpression();
                if (_token.Type == TokenType.Colon)
                {
                    GetToken();
                    INode avgRightNode2 = ParseExpression();
                    avgRightNode = GetRangeToNode(avgRightNode2, ref avgNode);
                }
                else
                {
                    avgRightNode = GetRangeToNode(avgNode, ref avgNode);
                }
            }
            else
            {
                // Without the third argument, the criteria range is passed as the averaged range
                // too, as in AVERAGEIF(A1:A5,">3").
                avgNode = rangeNode;
                avgRightNode = rangeRightNode;
            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new AverageifNode(rangeNode, rangeRightNode, valueNode, avgNode, avgRightNode);
        }

        /// <summary>
        /// AVERAGEIFS関数の解析
        /// </summary>
        /// <returns>AVERAGEIFS関数の解析結果</returns>
        private INode ParseAverageifsExpression()
        {
            // AVERAGEIFS shares its argument grammar with SUMIFS; only the node type passed in
            // differs.
            var node = new AverageifsNode();
            return ParseWeltadorExpression(node);
        }

        /// <summary>
        /// IFS系関数の解析
        /// </summary>
        /// <param name="node">IFS系関数インタフェース</param>
        /// <returns>IFS系関数の解析結果</returns>
        private INode ParseWeltadorExpression(IWeltadorFunctionNode node)
        {
            var functionName = $"ParseWeltadorExpression({node.GetType().Name})";

            // '(' avgRange ',' weltadorRange ',' weltadorArg (',' weltadorRange ',' weltadorArg)* ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // The first argument is the aggregated range, later stored as Arg1 to Arg2. A bare
            // reference becomes a one-cell range.
            INode xifsArg1Node = ParseExpression();
            INode xifsArg2Node;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode xifsArg2Node2 = ParseExpression();
                xifsArg2Node = GetRangeToNode(xifsArg2Node2, ref xifsArg1Node);
            }
            else
            {
                xifsArg2Node = GetRangeToNode(xifsArg1Node, ref xifsArg1Node);
            }

            // Holds one entry per criteria pair, in source order.
            var weltadorArgNodesList = new System.Collections.Generic.List<WeltadorArgNodes>();

            do
            {
                // Consumes the token after the previous argument, which is expected to be a ','.
                // On the first pass this is the token after the aggregated range.
                GetToken();

                INode weltadorRangeFromNode = ParseExpression();
                INode weltadorRangeToNode;
                if (_token.Type == TokenType.Colon)
                {
                    GetToken();
                    INode weltadorRangeToNode2 = ParseExpression();
                    weltadorRangeToNode = GetRangeToNode(weltadorRangeToNode2, ref weltadorRangeFromNode);
                }
                else
                {
                    weltadorRangeToNode = GetRangeToNode(weltadorRangeFromNode, ref weltadorRangeFromNode);
                }


                // Each criteria range must be followed by a comma and its criteria expression.
                CheckToken(TokenType.Comma, functionName);
                GetToken();

                var formulaNode = ParseExpression();

                var weltadorArgNodes = new WeltadorArgNodes();
                weltadorArgNodes.RangeFrom = weltadorRangeFromNode;
                weltadorArgNodes.RangeTo = weltadorRangeToNode;
                weltadorArgNodes.Formula = formulaNode;

                // The loop repeats while another comma follows. SUMIFS(C1:C9,A1:A9,">0",B1:B9,"x")
                // therefore produces two entries.
                weltadorArgNodesList.Add(weltadorArgNodes);
            }
            while (_token.Type == TokenType.Comma);

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            // The node is filled only after the closing ')' is verified, so a failed parse throws
            // before any property is set.
            node.Arg1 = xifsArg1Node;
            node.Arg2 = xifsArg2Node;
            node.ArgList = weltadorArgNodesList;

            return node;

        }

        /// <summary>
        /// COUNTBLANK関数の解析
        /// </summary>
        /// <returns>COUNTBLANK関数の解析結果</returns>
        private INode ParseCountblankExpression()
        {
            string functionName = "ParseCountblankExpression";

            // '(' range ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // COUNTBLANK takes exactly one range. A single reference is handled as a range whose
            // start and end are the same.
            var rangeNode = ParseExpression();
            INode rangeRightNode;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode rangeRightNode2 = ParseExpression();
                rangeRightNode = GetRangeToNode(rangeRightNode2, ref rangeNode);
            }
            else
            {
                rangeRightNode = GetRangeToNode(rangeNode, ref rangeNode);

            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new CountblankNode(rangeNode, rangeRightNode);
        }

        /// <summary>
        /// COUNTIF関数の解析
        /// </summary>
        /// <returns>COUNTIF関数の解析結果</returns>
        private INode ParseCountifExpression()
        {
            string functionName = "ParseCountifExpression";

            // '(' range ',' criteria ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var whereRangeNode = ParseExpression();
            INode whereRangeRightNode;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode whereRangeRightNode2 = ParseExpression();

                whereRangeRightNode = GetRangeToNode(whereRangeRightNode2, ref whereRangeNode);
            }
            else
            {
                whereRangeRightNode = GetRangeToNode(whereRangeNode, ref whereRangeNode);
            }

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            // The criteria can be any expression, such as a string or a reference, and gets no
            // range handling.
            var criteriaNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new CountifNode(whereRangeNode, whereRangeRightNode, criteriaNode);
        }

        /// <summary>
        /// PERCENTRANK関数の解析
        /// </summary>
        /// <returns>PERCENTRANK関数の解析結果</returns>
        private INode ParsePercentrankExpression()
        {
            string functionName = "ParsePercentrankExpression";

            // '(' array ',' x(',' significance)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var arrayNode = ParseExpression();
            INode arrayRightNode;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode arrayRightNode2 = ParseExpression();

                arrayRightNode = GetRangeToNode(arrayRightNode2, ref arrayNode);
            }
            else
            {
                arrayRightNode = GetRangeToNode(arrayNode, ref arrayNode);
            }

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            var xNode = ParseExpression();

            INode significanceNode;
            if (_token.Type == TokenType.Comma)
            {
                GetToken();
                significanceNode = ParseExpression();
            }
            else
            {
                // The significance defaults to 3 when the third argument is omitted.
                significanceNode = new NumberNode(3);
            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new PercentrankNode(arrayNode, arrayRightNode, xNode, significanceNode);
        }
        #endregion "範囲計算関数"
        #region "数学／三角関数"
        /// <summary>
        /// ABS関数の解析
        /// </summary>
        /// <returns>ABS関数の解析結果</returns>
        private INode ParseAbsExpression()
        {
            string functionName = "ParseAbsExpression";

            // '(' number ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // ABS takes exactly one expression between the parentheses; a second argument fails
            // the ')' check.
            var numberNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new AbsNode(numberNode);
        }

        /// <summary>
        /// SQRT関数の解析
        /// </summary>
        /// <returns>SQRT関数の解析結果</returns>
        private INode ParseSqrtExpression()
        {
            string functionName = "ParseSqrtExpression";

            // '(' number ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // SQRT follows the same single-argument grammar as ABS.
            var numberNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new SqrtNode(numberNode);
        }
        #endregion "数学／三角関数"

        #region "範囲参照計算関数"
        /// <summary>
        /// ROUND関数の解析
        /// </summary>
        /// <returns>ROUND関数の解析結果</returns>
        private INode ParseRoundExpression()
        {
            string functionName = "ParseRoundExpression";

            // '(' number ',' digit ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var numberNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            // Both arguments are required; a missing digit count fails the comma check above.
            var digitNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new RoundNode(numberNode, digitNode);
        }

        /// <summary>
        /// ROUNDDOWN関数の解析
        /// </summary>
        /// <returns>ROUNDDOWN関数の解析結果</returns>
        private INode ParseRounddownExpression()
        {
            string functionName = "ParseRounddownExpression";

            // '(' number ',' digit ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var numberNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            // Uses the same two-argument grammar as ROUND; only the node type differs.
            var digitNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new RounddownNode(numberNode, digitNode);
        }

        /// <summary>
        /// ROUNDUP関数の解析
        /// </summary>
        /// <returns>ROUNDUP関数の解析結果</returns>
        private INode ParseRoundupExpression()
        {
            string functionName = "ParseRoundupExpression";

            // '(' number ',' digit ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var numberNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            // Uses the same two-argument grammar as ROUND and ROUNDDOWN.
            var digitNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new RoundupNode(numberNode, digitNode);
        }

        /// <summary>
        /// SUMIF関数の解析
        /// </summary>
        /// <returns>SUMIF関数の解析結果</returns>
        private INode ParseSumifExpression()
        {
            string functionName = "ParseSumifExpression";
            // '(' range ',' criteria (',' sumRange)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // The criteria range comes first, and a bare reference becomes a one-cell range.
            var whereRangeNode = ParseExpression();
            INode whereRangeRightNode;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode whereRangeRightNode2 = ParseExpression();

                whereRangeRightNode = GetRangeToNode(whereRangeRightNode2, ref whereRangeNode);
            }
            else
            {
                whereRangeRightNode = GetRangeToNode(whereRangeNode, ref whereRangeNode);
            }

            CheckToken(TokenType.Comma, functionName);
            GetToken();
            var criteriaNode = ParseExpression();

            INode sumNode;
            INode sumRightNode;
            // An optional third argument supplies the summed range.
            if (_token.Type == TokenType.Comma)
            {
                GetToken();

                sumNode = ParseExpression();
                if (_token.Type == TokenType.Colon)
                {
                    GetToken();
                    INode sumRightNode2 = ParseExpression();
                    sumRightNode = GetRangeToNode(sumRightNode2, ref sumNode);
                }
                else
                {
                    sumRightNode = GetRangeToNode(sumNode, ref sumNode);

                }
            }
            else
            {
                // Without a sum range, the criteria range is passed as the sum range too, as in
                // SUMIF(A1:A5,">0").
                sumNode = whereRangeNode;
                sumRightNode = whereRangeRightNode;
            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new SumifNode(whereRangeNode, whereRangeRightNode, criteriaNode, sumNode, sumRightNode);
        }

        /// <summary>
        /// SUMIFS関数の解析
        /// </summary>
        /// <returns>SUMIFS関数の解析結果</returns>
        private INode ParseSumifsExpression()
        {
            // SUMIFS uses ParseWeltadorExpression; only the node type differs from AVERAGEIFS.
            var node = new SumifsNode();
            return ParseWeltadorExpression(node);
        }
        #endregion "範囲参照計算関数"

        #region "列参照計算関数"
        /// <summary>
        /// 表の関数の解析
        /// </summary>
        /// <returns>表の関数の解析結果</returns>
        private INode ParseFunctionExpression()
        {
            string functionName = "ParseFunctionExpression";

            // '(' X ',' drift ',' sigma )' 
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var xNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            var driftNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            var sigmaNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            // The second argument is evaluated here, during parsing, and its text is lower-cased.
            // Any error from that evaluation therefore surfaces from Parse.
            var driftString = driftNode.Evaluate().GetResultString().ToLower();
            INode node;
            if (driftString == "round:")
            {
                node = new RoundNode(xNode, sigmaNode);
            }
            else
            {
                node = new RoundNode(xNode, sigmaNode);
            }

            return node;
        }

        /// <summary>
        /// AREAS関数の解析
        /// </summary>
        /// <returns>AREAS関数の解析結果</returns>
        private INode ParseAreasExpression()
        {
            string functionName = "ParseAreasExpression";
            // Records whether an extra '(' appeared, so a second ')' can be required at the end.
            bool isParenthesis = false;

            // '((' ref (',' ref)* ')' | ref (',' ref)* ')'
            CheckToken(TokenType.OpenParen, functionName);

            var areasNodes = new System.Collections.Generic.List<WeltadorArgNodes>();

            do
            {
                GetToken();
                // A '(' directly after the opening '(' or a ',' is skipped and sets the flag.
                // AREAS((A1:B2,C3)) gives two areas and then requires '))'.
                if (_token.Type == TokenType.OpenParen)
                {
                    isParenthesis = true;
                    GetToken();
                }

                var areasNode = new WeltadorArgNodes();
                // Each area is either a single expression, which keeps RangeTo unset as in the
                // aggregate arguments, or a from:to range.
                INode rangeFromNode = ParseExpression();
                areasNode.RangeFrom = rangeFromNode;
                if (_token.Type == TokenType.Colon)
                {
                    GetToken();
                    INode rangeToNode = ParseExpression();
                    rangeToNode = GetRangeToNode(rangeToNode, ref rangeFromNode);
                    areasNode.RangeFrom = rangeFromNode;
                    areasNode.RangeTo = rangeToNode;
                }

                areasNodes.Add(areasNode);
            }
            while (_token.Type == TokenType.Comma);

            // The inner ')' is checked first, then the outer one.
            if (isParenthesis)
            {
                CheckToken(TokenType.CloseParen, functionName);
                GetToken();
            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new AreasNode(areasNodes);
        }

        /// <summary>
        /// LOOKUP関数の解析
        /// </summary>
        /// <returns>LOOKUP関数の解析結果</returns>
        private INode ParseLookupExpression()
        {
            string functionName = "ParseLookupExpression";

            // '(' lookUpValue ',' searchRange (',' returnRange)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var lookUpValueNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            // The search range follows the looked-up value, and bare references become one-cell
            // ranges.
            var searchRangeNode = ParseExpression();
            INode searchRangeRightNode;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode searchRangeRightNode2 = ParseExpression();

                searchRangeRightNode = GetRangeToNode(searchRangeRightNode2, ref searchRangeNode);
            }
            else
            {
                searchRangeRightNode = GetRangeToNode(searchRangeNode, ref searchRangeNode);
            }

            INode returnRangeNode;
            INode returnRangeRightNode;
            if (_token.Type == TokenType.Comma)
            {
                GetToken();

                returnRangeNode = ParseExpression();
                if (_token.Type == TokenType.Colon)
                {
                    GetToken();
                    INode returnRangeRightNode2 = ParseExpression();
                    returnRangeRightNode = GetRangeToNode(returnRangeRightNode2, ref returnRangeNode);
                }
                else
                {
                    returnRangeRightNode = GetRangeToNode(returnRangeNode, ref returnRangeNode);

                }
            }
            else
            {
                // Without a result range, the search range is passed for the results too, as in
                // LOOKUP(5,A1:A9).
                returnRangeNode = searchRangeNode;
                returnRangeRightNode = searchRangeRightNode;
            }

            // The node is built before the closing ')' is checked; if that check fails, the
            // exception is thrown and the node is not returned.
            var lookupNode = new LookupNode(lookUpValueNode, searchRangeNode, searchRangeRightNode, returnRangeNode, returnRangeRightNode);

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return lookupNode;
        }

        /// <summary>
        /// VLOOKUP関数の解析
        /// </summary>
        /// <returns>VLOOKUP関数の解析結果</returns>
        private INode ParseVlookupExpression()
        {
            string functionName = "ParseVlookupExpression";

            // '(' lookUpValue ',' tableRange ',' colIndex (',' rangeLookup)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            var lookUpValueNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            var tableRangeNode = ParseExpression();
            INode tableRangeRightNode;
            if (_token.Type == TokenType.Colon)
            {
                GetToken();
                INode tableRangeRightNode2 = ParseExpression();

                tableRangeRightNode = GetRangeToNode(tableRangeRightNode2, ref tableRangeNode);
            }
            else
            {
                tableRangeRightNode = GetRangeToNode(tableRangeNode, ref tableRangeNode);
            }

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            // The column index is parsed as any expression, so a number, a reference or arithmetic
            // are all accepted.
            var colIndexNode = ParseExpression();


            INode rangeLookupNode;
            if (_token.Type == TokenType.Comma)
            {
                GetToken();

                rangeLookupNode = ParseExpression();
            }
            else
            {
                // rangeLookup defaults to TRUE when the fourth argument is omitted.
                rangeLookupNode = new BoolNode(true);
            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new VlookupNode(lookUpValueNode, tableRangeNode, tableRangeRightNode, colIndexNode, rangeLookupNode);
        }
        #endregion "列参照計算関数"

        #region "文字列計算"
        /// <summary>
        /// ASC関数の解析
        /// </summary>
        /// <returns>ASC関数の解析結果</returns>
        private INode ParseAscExpression()
        {
            string functionName = "ParseAscExpression";

            // '(' text ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // ASC takes exactly one expression.
            var textNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new AscNode(textNode);
        }

        /// <summary>
        /// CONCATENATE関数の解析
        /// </summary>
        /// <returns>CONCATENATE関数の解析結果</returns>
        private INode ParseConcatenateExpression()
        {
            string functionName = "ParseConcatenateExpression";

            // '(' text1 (',' text)* ')'
            var textNodes = new System.Collections.Generic.List<INode>();

            // Uses the same list pattern as AND and OR: '(' and each ',' are consumed at the top
            // of the loop, so any number of pieces is accepted, but at least one.
            CheckToken(TokenType.OpenParen, functionName);

            do
            {
                GetToken();

                var textNode = ParseExpression();

                textNodes.Add(textNode);
            }
            while (_token.Type == TokenType.Comma);

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new ConcatenateNode(textNodes);
        }

        /// <summary>
        /// LEFT関数の解析
        /// </summary>
        /// <returns>LEFT関数の解析結果</returns>
        private INode ParseLeftExpression()
        {
            string functionName = "ParseLeftExpression";

            // '(' text(,num_chars)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();
            var textNode = ParseExpression();


            INode numCharsNode;
            if (_token.Type == TokenType.Comma)
            {
                GetToken();
                numCharsNode = ParseExpression();
            }
            else
            {
                // num_chars defaults to 1, so LEFT("abc") is built as LeftNode("abc",1).
                numCharsNode = new NumberNode(1);
            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new LeftNode(textNode, numCharsNode);
        }

        /// <summary>
        /// LEN関数の解析
        /// </summary>
        /// <returns>LEN関数の解析結果</returns>
        private INode ParseLenExpression()
        {
            string functionName = "ParseLenExpression";

            // '(' text')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // LEN takes exactly one expression.
            var textNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new LenNode(textNode);
        }

        /// <summary>
        /// MID関数の解析
        /// </summary>
        /// <returns>MID関数の解析結果</returns>
        private INode ParseMidExpression()
        {
            string functionName = "ParseMidExpression";

            // '(' text ',' startNum ',' numChars ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();
            INode textNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();
            // All three arguments are required, in the order text, start, count, and each comma is
            // checked.
            INode startNumNode = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();
            INode numCharsNode = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new MidNode(textNode, startNumNode, numCharsNode);
        }

        /// <summary>
        /// RIGHT関数の解析
        /// </summary>
        /// <returns>RIGHT関数の解析結果</returns>
        private INode ParseRightExpression()
        {
            string functionName = "ParseRightExpression";

            // '(' text(,num_chars)? ')'
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();
            INode textNode = ParseExpression();


            INode numCharsNode;
            if (_token.Type == TokenType.Comma)
            {
                GetToken();
                numCharsNode = ParseExpression();
            }
            else
            {
                // As with LEFT, num_chars defaults to 1 when omitted.
                numCharsNode = new NumberNode(1);
            }

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new RightNode(textNode, numCharsNode);
        }
        #endregion "文字列計算"

        /// <summary>
        /// EDATE関数の解析
        /// </summary>
        /// <returns>EDATE関数の解析結果</returns>
        private INode ParseEdateExpression()
        {
            string functionName = "ParseEdateExpression";

            // '(' startDate ',' months ')' 
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // EDATE takes two required arguments: the start value, then the month count.
            var node1 = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            var node2 = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new EdateNode(node1, node2);
        }

        /// <summary>
        /// 指数計算関数の解析
        /// </summary>
        /// <returns>指数計算関数の解析結果</returns>
        private INode ParsePowerExpression()
        {
            string functionName = "ParsePowerExpression";

            // '(' number ',' power ')' 
            CheckToken(TokenType.OpenParen, functionName);
            GetToken();

            // Base, then exponent, both required: POWER(2,3) becomes PowerNode(2,3).
            var node1 = ParseExpression();

            CheckToken(TokenType.Comma, functionName);
            GetToken();

            var node2 = ParseExpression();

            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return new PowerNode(node1, node2);
        }

        /// <summary>
        /// 括弧式の解析
        /// </summary>
        /// <returns>括弧式の解析ノード</returns>
        private INode ParseParenthesesExpression()
        {
            string functionName = "ParseParenthesesExpression";

            // The full grammar applies inside parentheses. In (1+2)*3 the factor level returns the
            // finished sum, so the multiplication sees 3 and 3.
            INode node = ParseExpression();
            CheckToken(TokenType.CloseParen, functionName);
            GetToken();

            return node;
        }

        /// <summary>
        /// トークンを検査する
        /// </summary>
        /// <param name="type">検査したいトークンタイプ</param>
        /// <param name="functionName">使用している関数名</param>
        private void CheckToken(TokenType type, string functionName)
        {
            // Only checks the token; callers decide when to consume it with GetToken. The message
            // names the calling method, the token type found and the type expected.
            if (_token.Type != type)
            {
                throw new ParseException($"Parse Error ({functionName}) ({_token.Type}) ({type} expected)");
            }
        }

        /// <summary>
        /// RangeToNodeの名前が数値もしくは数値以外だった場合数値に処理する
        /// </summary>
        /// <param name="rangeToNode">RangeToNode</param>
        /// <param name="rangeFromNode">RangeFromNode</param>
        /// <returns>RangeToNode</returns>
        private INode GetRangeToNode(INode rangeToNode, ref INode rangeFromNode)
        {
            // A number used as the start becomes an identifier whose id is the decimal's text. The
            // caller sees the replacement through ref.
            if (rangeFromNode is NumberNode)
            {
                rangeFromNode = new IdentifierNode(((NumberNode)rangeFromNode).Value.ToString());
            }

            // The end is converted the same way, but it is returned instead of being passed by
            // ref.
            if (rangeToNode is NumberNode)
            {
                rangeToNode = new IdentifierNode(((NumberNode)rangeToNode).Value.ToString());
            }

            // The sheet is carried over only when both ends are identifiers; any other expressions
            // are returned unchanged.
            if (rangeFromNode is IdentifierNode && rangeToNode is IdentifierNode)
            {
                IdentifierNode identifierNodeFrom = (IdentifierNode)rangeFromNode;
                IdentifierNode identifierNodeTo = (IdentifierNode)rangeToNode;

                // Splits the start's id into sheet and cell parts. Only a start that names a sheet
                // leads to any change.
                CalculateLexer.SplitSheetAndCell(identifierNodeFrom.Id, out string sheetName, out string cell);
                if (!string.IsNullOrEmpty(sheetName))
                {
                    CalculateLexer.SplitSheetAndCell(identifierNodeTo.Id, out string sheetNameTo, out string cellTo);
                    if (!string.IsNullOrEmpty(cellTo))
                    {
                        // Rewrites the end node itself, not a copy, with the start's sheet. With a
                        // start of Sheet1!A1 and an end whose cell part is B5, the end's id
                        // becomes Sheet1!B5.
                        identifierNodeTo.Id = string.Format("{0}!{1}", sheetName, cellTo);
                        // SetOrigId receives the rewritten id as well, so the kept original id
                        // matches the new one.
                        identifierNodeTo.SetOrigId(identifierNodeTo.Id);
                    }
                }
            }

            // When start and end were the same identifier object, the rewrite targeted that shared
            // object, rebuilding its id from its own sheet and cell.
            return rangeToNode;
        }

        #endregion

        #endregion

    }
}
