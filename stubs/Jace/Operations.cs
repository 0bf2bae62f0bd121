// STAND-IN for the Jace formula library (see Tokenizer.cs): the nodes of a parsed formula.
using System.Collections.Generic;
using System.Linq;

namespace Jace.Operations
{
    public abstract class Operation
    {
        protected Operation(bool dependsOnVariables)
        {
            DependsOnVariables = dependsOnVariables;
        }

        /// <summary>
        /// True when a variable appears anywhere below this node.
        /// </summary>
        public bool DependsOnVariables { get; private set; }
    }

    /// <summary>
    /// Jace splits numbers into IntegerConstant and FloatingPointConstant and gives each operation
    /// a DataType. Here every number is a double Constant.
    /// </summary>
    public class Constant : Operation
    {
        public Constant(double value) : base(false) { Value = value; }
        public double Value { get; private set; }
    }

    public class Variable : Operation
    {
        public Variable(string name) : base(true) { Name = name; }
        public string Name { get; private set; }
    }

    public class UnaryMinus : Operation
    {
        public UnaryMinus(Operation argument) : base(argument.DependsOnVariables) { Argument = argument; }
        public Operation Argument { get; private set; }
    }

    public abstract class BinaryOperation : Operation
    {
        protected BinaryOperation(Operation argument1, Operation argument2)
            : base(argument1.DependsOnVariables || argument2.DependsOnVariables)
        {
            Argument1 = argument1;
            Argument2 = argument2;
        }
        public Operation Argument1 { get; private set; }
        public Operation Argument2 { get; private set; }
    }

    public class Addition : BinaryOperation
    {
        public Addition(Operation argument1, Operation argument2) : base(argument1, argument2) { }
    }

    public class Subtraction : BinaryOperation
    {
        public Subtraction(Operation argument1, Operation argument2) : base(argument1, argument2) { }
    }

    public class Multiplication : BinaryOperation
    {
        public Multiplication(Operation argument1, Operation argument2) : base(argument1, argument2) { }
    }

    public class Division : Operation
    {
        public Division(Operation dividend, Operation divisor) : base(dividend.DependsOnVariables || divisor.DependsOnVariables)
        {
            Dividend = dividend;
            Divisor = divisor;
        }
        public Operation Dividend { get; private set; }
        public Operation Divisor { get; private set; }
    }

    public class Exponentiation : Operation
    {
        public Exponentiation(Operation @base, Operation exponent) : base(@base.DependsOnVariables || exponent.DependsOnVariables)
        {
            Base = @base;
            Exponent = exponent;
        }
        public Operation Base { get; private set; }
        public Operation Exponent { get; private set; }
    }

    public class Function : Operation
    {
        public Function(string name, IList<Operation> arguments) : base(arguments.Any(a => a.DependsOnVariables))
        {
            Name = name;
            Arguments = arguments;
        }
        public string Name { get; private set; }
        public IList<Operation> Arguments { get; private set; }
    }
}
