using System.ComponentModel;
using System.Data;

namespace RAM
{
    /// <summary>
    /// Typed data set of the monitoring report forms: a table for each data member their binding
    /// sources name. The forms fill the report from the monitoring table they are given.
    /// </summary>
    public partial class RAMDataSet2 : DataSet
    {
        public RAMDataSet2()
        {
            Tables.Add("CompanyData");
            Tables.Add("MonitorRAs");
        }
    }
}

namespace RAM.RAMDataSet2TableAdapters
{
    public partial class CompanyDataTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }

    public partial class MonitorRAsTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }
}
