using System.ComponentModel;
using System.Data;

namespace RAM
{
    /// <summary>
    /// Typed data set of the assessment report forms: a table for each data member their binding
    /// sources name. The forms fill the report from DBHandler's tables, not from these.
    /// </summary>
    public partial class DataSet1 : DataSet
    {
        public DataSet1()
        {
            foreach (string table in new[] { "CompanyData", "RAHazards", "RAHazardsFactors", "RAHazardsMeasuresImpl", "RAHazardsMeasuresPend", "RATaskGenRisk", "RARiskEvaluations" })
                Tables.Add(table);
        }
    }
}

namespace RAM.DataSet1TableAdapters
{
    public partial class CompanyDataTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }

    public partial class RAHazardsTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }

    public partial class RAHazardsFactorsTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }

    public partial class RAHazardsMeasuresImplTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }

    public partial class RAHazardsMeasuresPendTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }

    public partial class RATaskGenRiskTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }

    public partial class RARiskEvaluationsTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }
}
