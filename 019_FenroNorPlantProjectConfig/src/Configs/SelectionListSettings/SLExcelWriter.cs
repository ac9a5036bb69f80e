/*
 * Implements the selection-list writer interface for workbook files, but every call to WriteValues
 * throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Interfaces;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	public class SLExcelWriter : ISLWriter
	{
		private readonly string _fileName;

		public SLExcelWriter(string fileName)
		{
			_fileName = fileName;
		}

		public void WriteValues(List<SLValue> values)
		{
			throw new NotSupportedException();
		}
	}
}
