/*
 * Reads selection-list values from a delimited text file. Each line holds one value, with an
 * optional description after the first separator.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	class SLCsvReader : ISLReader
	{
		private readonly string _fileName;
		private readonly string _separator;

		public SLCsvReader(string fileName, string csvSeparator)
		{
			if (string.IsNullOrEmpty(csvSeparator)) throw new ValidationException(PlantToolsResources.Msg_SLCsvSeparatorNotSpecified);

			_fileName = fileName;
			_separator = csvSeparator;
		}

		public List<SLValue> ReadValues(bool hasHeaderRow)
		{
			var values = new List<SLValue>();
			using (var reader = new StreamReader(_fileName, Encoding.Default))
			{
				string line;
				// When a header row is expected, the first line is skipped, even if it is empty.
				var isFirstLine = hasHeaderRow;
				while ((line = reader.ReadLine()) != null)
				{
					if (isFirstLine)
					{
						isFirstLine = false;
						continue;
					}
					if (string.IsNullOrEmpty(line)) continue;
					// The split stops at two parts, so any further separators stay inside the
					// description. With ";" as separator, "A;B;C" gives value "A" and description
					// "B;C".
					var valueParts = line.Split(new[] { _separator }, 2, System.StringSplitOptions.None);
					if (valueParts == null || valueParts.Length == 0 || string.IsNullOrEmpty(valueParts[0])) continue;
					var value = new SLValue { Value = valueParts[0] };
					if (valueParts.Length > 1) value.Description = valueParts[1];
					values.Add(value);
				}
			}

			return values;
		}
	}
}
