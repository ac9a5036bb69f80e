/*
 * Shows the overlong column names from a QueryColumnNameTooLongException in an error dialog: the
 * names are listed one per line inside the first content string, a second fixed content string
 * follows, and both go to GenericDialog.ShowError under a fixed dialog ID.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantReporter
{
    internal static class QueryColumnNameTooLongDialog
    {
        private const int c_DialogID = 1404;

        public static void Show ( QueryColumnNameTooLongException ex )
        {

            // An empty name list yields an empty string, so the first message part still formats,
            // just without any names.
            String names = String.Join ( Environment.NewLine,
                                         ex.OverlongColumnNames );

            List<string> message = new List<string> () {
                string.Format ( PlantToolsResources.PR_QueryColumnNameTooLong_Content0, names ),
                PlantToolsResources.PR_QueryColumnNameTooLong_Content1
            };

            GenericDialog.ShowError ( c_DialogID,
                                      PlantToolsResources.PR_QueryColumnNameTooLong_Title,
                                      String.Join ( "|",
                                                    message ) );
        }

    }
}
