/*
 * A LINQ to SQL data context that connects through either a connection string or an existing
 * IDbConnection and exposes the Statistics table as queryable StatisticsData rows.
 */
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BlitzStats
{
    public class Statistics : DataContext
    {
        /// <summary>
        /// Static and shared by the two constructors without a mapping argument, so table and
        /// column mapping comes from the attributes on StatisticsData.
        /// </summary>
        private static MappingSource mappingSource = new AttributeMappingSource();

        public Statistics(string connection) :
                base(connection, mappingSource)
        {
        }

        public Statistics(IDbConnection connection) :
                base(connection, mappingSource)
        {
        }

        public Statistics(string connection, MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public Statistics(IDbConnection connection, MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public System.Data.Linq.Table<StatisticsData> StatisticsData
        {
            get
            {
                return this.GetTable<StatisticsData>();
            }
        }
    }
}
