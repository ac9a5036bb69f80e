using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// One row of the included-classes grid of the query definition form: the class shown with its
    /// filters and sort order, holding the query definition item it stands for.
    /// </summary>
    public class ClassListItem
    {
        private QueryDefinitionItem m_queryDefItem;

        public string ClassName { get; set; }

        public string Filters { get; set; }

        public string Order { get; set; }

        public QueryDefinitionItem GetQueryDefItem()
        {
            return m_queryDefItem;
        }

        public void SetQueryDefItem(QueryDefinitionItem queryDefItem)
        {
            m_queryDefItem = queryDefItem;
        }
    }
}
