/*
 * Evaluates a Jace arithmetic formula whose variables are filled from two lists of name/value
 * pairs, and offers a helper that lists the variables of a parsed formula. FormulaCalc tokenises
 * and parses the formula into an operation tree, walks that tree through GetVariablesFromOperation
 * to find every variable it uses, resolves each name against ws or vs by its first letter, and
 * passes the tree and the resulting dictionary to the Jace interpreter. NameValuePair is the
 * element type of both input lists. Bad arguments and failed lookups are reported as
 * WeigthsIntegrateException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Jace;
using Jace.Operations;
using Jace.Tokenizer;
using Jace.Execution;
using ObleRo.Exceptions;

namespace ObleRo.FormulaRelated
{
    /// <summary>
    /// Mutable holder pairing a name with a double; FormulaCalc matches Name with string.Equals,
    /// which is ordinal and case-sensitive.
    /// </summary>
    public class NameValuePair
    {
        private string _name;
        private double _val;

        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 值
        /// </summary>
        public double Value
        {
            get { return _val; }

            set { _val = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="val"></param>
        public NameValuePair(string name, double val)
        {
            Name = name;
            Value = val;
        }
    }

    public class FormulaHelper
    {
        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public static IEnumerable<Variable> GetVariablesFromOperation(Operation operation)
        {   
            // The list is filled by depth-first recursion, left operand before right, and keeps
            // one entry per occurrence, so a variable used twice appears twice; a formula with no
            // variables yields an empty list.
            List<Jace.Operations.Variable> variables = new List<Jace.Operations.Variable>();
            GetVariables(operation, variables);
            return variables;
        }

        /// <summary>
        /// 从操作中获取变量
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="variables"></param>
        private static void GetVariables(Object operation, List<Jace.Operations.Variable> variables)
        {
            // Subtrees that do not depend on variables are skipped. Node types not listed here are
            // not descended into, so their variables are not collected.
            if (((Operation)operation).DependsOnVariables)
            {
                // Types are compared exactly with GetType(), so only these concrete node classes
                // match; a Variable is a leaf and ends the recursion.
                if (operation.GetType() == typeof(Jace.Operations.Variable))
                {
                    variables.Add(((Jace.Operations.Variable)operation));
                    return;
                }
                else if (operation.GetType() == typeof(Jace.Operations.Addition))
                {
                    Jace.Operations.Addition temp=(Jace.Operations.Addition)operation;
                    GetVariables(temp.Argument1, variables);
                    GetVariables(temp.Argument2, variables);
                    return;
                }
                else if (operation.GetType() == typeof(Jace.Operations.Multiplication))
                {
                    Jace.Operations.Multiplication temp = (Jace.Operations.Multiplication)operation;
                    GetVariables(temp.Argument1, variables);
                    GetVariables(temp.Argument2, variables);
                    return;
                }
                else if (operation.GetType() == typeof(Jace.Operations.Subtraction))
                {
                    Jace.Operations.Subtraction temp = (Jace.Operations.Subtraction)operation;
                    GetVariables(temp.Argument1, variables);
                    GetVariables(temp.Argument2, variables);
                    return;
                }
                else if (operation.GetType() == typeof(Jace.Operations.Division))
                {
                    Jace.Operations.Division temp = (Jace.Operations.Division)operation;
                    GetVariables(temp.Dividend, variables);
                    GetVariables(temp.Divisor, variables);
                    return;
                }
                else if (operation.GetType() == typeof(Jace.Operations.Exponentiation))
                {
                    Jace.Operations.Exponentiation temp = (Jace.Operations.Exponentiation)operation;
                    GetVariables(temp.Base, variables);
                    GetVariables(temp.Exponent, variables);
                    return;
                }
                else if (operation.GetType() == typeof(Jace.Operations.UnaryMinus))
                {
                    GetVariables(((Jace.Operations.UnaryMinus)operation).Argument, variables);
                    return;
                }
                else if (operation.GetType() == typeof(Jace.Operations.Function))
                {
                    foreach (Jace.Operations.Operation arg in ((Jace.Operations.Function)operation).Arguments)
                    {
                        GetVariables(arg, variables);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 公式计算
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="ws"></param>
        /// <param name="vs"></param>
        /// <returns></returns>
        public static double FormulaCalc(string formula, List<NameValuePair> ws, List<NameValuePair> vs)
        {
            // Both lists must exist and have the same length; for example, two weights and three
            // values fail here before the formula is parsed. Two empty lists pass, but then any
            // variable in the formula fails its lookup below.
            if (ws == null || vs == null || ws.Count != vs.Count)
            {
                throw new WeigthsIntegrateException("集成权重公式参数错误。");
            }
            // Tokens are read with the invariant culture, so a decimal constant in the formula is
            // written with a dot, such as 0.5, whatever the machine's locale.
            TokenReader reader = new TokenReader(CultureInfo.InvariantCulture);
            List<Token> tokens = reader.Read(formula);
            // A new function registry is created and nothing is registered on it here before the
            // tree is built.
            FunctionRegistry functionRegistry = new FunctionRegistry(false);
            AstBuilder b = new AstBuilder(functionRegistry, true);
            Operation operation = b.Build(tokens);

            // Maps each distinct variable name to its value; the TryGetValue check means a name
            // that occurs several times in the formula is resolved only once.
            Dictionary<string, double> variables = new Dictionary<string,double>();
            IEnumerable<Jace.Operations.Variable> vsOut = GetVariablesFromOperation(operation);
            foreach (Jace.Operations.Variable item in vsOut) {
                double value;
                if (!variables.TryGetValue(item.Name, out value)) {
                    double valueItem = 0;
                    bool found = false;
                    // Names beginning with lowercase w are weights: every w in the name becomes W
                    // for the lookup, so formula variable w1 is matched against a ws entry named
                    // W1.
                    if (item.Name[0] == 'w') {
                        string itemName = item.Name.Replace('w', 'W');
                        foreach (NameValuePair nvp in ws) {
                            if (nvp.Name.Equals(itemName)) {
                                valueItem = nvp.Value;
                                found = true;
                                break;
                            }
                        }
                        if (found) {
                            variables.Add(item.Name, valueItem);
                        } else {
                            throw new WeigthsIntegrateException("集成权重公式参数错误，缺少" + item.Name + "。");
                        }
                    } else if (item.Name[0] == 'v') {
                        foreach (NameValuePair nvp in vs) {
                            if (nvp.Name.Equals(item.Name)) {
                                valueItem = nvp.Value;
                                found = true;
                                break;
                            }
                        }
                        if (found) {
                            variables.Add(item.Name, valueItem);
                        } else {
                            throw new WeigthsIntegrateException("集成权重公式参数错误，缺少" + item.Name + "。");
                        }
                    } else {
                        // Any other first letter, including an uppercase W or V, is rejected, so
                        // every variable in the formula must begin with lowercase w or v.
                        throw new WeigthsIntegrateException("集成权重公式参数错误。");
                    }
                }
            }

            // Worked example: formula w1*v1+w2*v2 with ws W1=0.6, W2=0.4 and vs v1=0.5, v2=0.8
            // gives 0.6*0.5+0.4*0.8 = 0.62. Only the variables dictionary is supplied; the two
            // other arguments are null.
            IExecutor interpreter = new Interpreter();
            return interpreter.Execute(operation, null, null, variables);
        }
    }
}
