/*
 * Entity Framework context for the service's main database. It exposes the log table written after
 * each service call, a table of database and server entries, and a wrapper over the order status
 * stored procedure. The model comes from mapping metadata named by the connection string entry,
 * which must exist in configuration.
 */
namespace OrderStatus.App_Data
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;

    public class PromoStandardEntities : DbContext
    {
        public PromoStandardEntities()
            : base("name=PromoStandardEntities")
        {
        }

        /// <summary>
        /// Throwing here makes any attempt to build the model by Code First convention fail, so the
        /// context works only with the mapped model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<tbl_zLogs> tbl_zLogs { get; set; }
        public virtual DbSet<tbl_Promostandard> tbl_Promostandard { get; set; }
    
        /// <summary>
        /// Runs the stored procedure with its four parameters in the order shown and returns the
        /// rows as a one-pass result, which callers read into a list.
        /// </summary>
        public virtual ObjectResult<usp_OrderStatus_Result> usp_OrderStatus(string referenceNum, Nullable<int> queryType, Nullable<System.DateTime> statusTimeStamp, string custNo)
        {
            // A null argument becomes a parameter carrying only its type, so the procedure
            // receives a database NULL; the other three parameters follow the same pattern.
            var referenceNumParameter = referenceNum != null ?
                new ObjectParameter("referenceNum", referenceNum) :
                new ObjectParameter("referenceNum", typeof(string));
    
            var queryTypeParameter = queryType.HasValue ?
                new ObjectParameter("queryType", queryType) :
                new ObjectParameter("queryType", typeof(int));
    
            var statusTimeStampParameter = statusTimeStamp.HasValue ?
                new ObjectParameter("statusTimeStamp", statusTimeStamp) :
                new ObjectParameter("statusTimeStamp", typeof(System.DateTime));
    
            var custNoParameter = custNo != null ?
                new ObjectParameter("custNo", custNo) :
                new ObjectParameter("custNo", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<usp_OrderStatus_Result>("usp_OrderStatus", referenceNumParameter, queryTypeParameter, statusTimeStampParameter, custNoParameter);
        }
    }
}
