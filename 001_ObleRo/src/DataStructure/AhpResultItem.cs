/*
 * Holds one element's AHP result (id, text, numeric value) and round-trips it through a binary
 * stream, with Read expecting the exact field order that Write produces.
 */
using System;
using System.IO;

namespace ObleRo.DataStructure {

	public class AhpResultItem {
		public string ElementId { get; set; }
		public double Value { get; set; }
		public string Text { get; set; }

		public AhpResultItem (string id, string text = null, double val = 0) {
			ElementId = id;
			Text = text;
			Value = val;
		}

		public void Write (BinaryWriter bw) {
			try {
				// A null Text is written as an empty string, so Read gives back "" rather than
				// null.
				bw.Write (Text ?? string.Empty);
				bw.Write (Value);
				bw.Write (ElementId);
			} catch (Exception ex) {
				throw ex;
			}
		}

		public void Read (BinaryReader br) {
			try {
				Text = br.ReadString ();
				Value = br.ReadDouble ();
				ElementId = br.ReadString ();
			} catch (Exception ex) {
				throw ex;
			}
		}
	}
	//AHPResultItem
}
