/*
 * One node of a parsed formula: evaluates to a value node, prints itself, gives the object that is
 * serialized into the calculation JSON, and renames its cell references to clusters.
 */
using System;
using System.Text;

namespace IReporter.Calculate
{
    public interface INode
    {
        INode Evaluate();
        void PrintNode(int depth, StringBuilder builder);
        object CreateJsonObject();
        string GetResultString();
        void ConvertCellToCluster(string cell, Func<string, string, string, int, string> convertFunc, string funcName, int argument);
    }
}
