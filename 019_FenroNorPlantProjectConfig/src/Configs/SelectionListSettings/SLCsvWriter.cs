/*
 * Writes selection-list values to a delimited text file in the one-line-per-value layout that
 * SLCsvReader parses. The file is overwritten on every call.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	public class SLCsvWriter : ISLWriter
	{
		private readonly string _fileName;
		private readonly string _separator;

		public SLCsvWriter(string fileName, string csvSeparator)
		{
			if (string.IsNullOrEmpty(csvSeparator)) throw new ValidationException(PlantToolsResources.Msg_SLCsvSeparatorNotSpecified);

			_fileName = fileName;
			_separator = csvSeparator;
		}

		public void WriteValues(List<SLValue> values)
		{
			using (TextWriter writer = new StreamWriter(_fileName, false, Encoding.Default))
			{
				foreach (var value in values)
				{
					string text = null;
					// The separator is written only when a description is present, so value "A"
					// with no description gives the line "A". A line whose value and description
					// are both empty is skipped.
					if (!string.IsNullOrEmpty(value.Description)) text = string.Format("{0}{1}{2}", value.Value, _separator, value.Description);
					else text = value.Value;
					if (!string.IsNullOrEmpty(text)) writer.WriteLine(text);
				}

				writer.Close();
			}
		}
	}
}
