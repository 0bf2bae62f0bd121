/*
 * Maps a variable name used inside a formula to an element id and a value for testing; the
 * constructor assigns all three through one tuple deconstruction.
 */
using ObleRo.DataStructure;

namespace ObleRo.DataStructures {
	public class VariableOfFormula {
		public string NameInFormula { get; set; }
		public string ElementId { get; set; }
		public double Value4Testing { get; set; }

		public VariableOfFormula (string nameOfVar, string elementId, double value4Testing) => (NameInFormula, ElementId, Value4Testing) = (nameOfVar, elementId, value4Testing);
	} //VariableOfFormula
} //namespace ObleRo.DataStructures
