// Stand-in: a minimal Entity Framework 6 provider for PostgreSQL, since no EF6 provider for it is
// served here. It writes SQL for the command trees that this service's jobs make and hands it to
// Npgsql through ADO.NET, every value as a parameter; any other command tree or expression throws
// NotSupportedException.
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.IO;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Unlike Npgsql's own EF6 provider, the manifest token here is a fixed "15" whatever server
    /// the connection reaches, not one read from the server's version.
    /// </summary>
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        private static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, " = " },
            { DbExpressionKind.NotEquals, " <> " },
            { DbExpressionKind.LessThan, " < " },
            { DbExpressionKind.LessThanOrEquals, " <= " },
            { DbExpressionKind.GreaterThan, " > " },
            { DbExpressionKind.GreaterThanOrEquals, " >= " },
            { DbExpressionKind.And, " AND " },
            { DbExpressionKind.Or, " OR " },
        };

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand command = DbProviderFactories.GetFactory("Npgsql").CreateCommand();
            foreach (var parameter in commandTree.Parameters)
            {
                // Tree parameters are added by name only, with no type or size taken from the
                // tree's TypeUsage as a full provider sets them; the value is filled in later.
                AddParameter(command, parameter.Key, null);
            }

            if (commandTree is DbQueryCommandTree query)
            {
                command.CommandText = Sql(command, query.Query);
            }
            else if (commandTree is DbInsertCommandTree insert)
            {
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                command.CommandText = "INSERT INTO " + Quote(((DbScanExpression)insert.Target.Expression).Target.Name) + " AS " + Quote(insert.Target.VariableName)
                    + " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) + ")"
                    + " VALUES (" + string.Join(", ", clauses.Select(c => Sql(command, c.Value))) + ")"
                    + (insert.Returning == null ? "" : " RETURNING " + Sql(command, insert.Returning));
            }
            else if (commandTree is DbFunctionCommandTree function)
            {
                command.CommandText = "SELECT * FROM " + Quote(function.EdmFunction.Name) + "(" + string.Join(", ", function.Parameters.Select(p => "@" + p.Key)) + ")";
            }
            else
            {
                throw new NotSupportedException(commandTree.CommandTreeKind.ToString());
            }

            return CreateCommandDefinition(command);
        }

        private static string Sql(DbCommand command, DbExpression expression)
        {
            switch (expression)
            {
                case DbProjectExpression project:
                    return "SELECT " + Sql(command, project.Projection) + " FROM " + From(command, project.Input);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(command, filter.Input) + " WHERE " + Sql(command, filter.Predicate);
                case DbNewInstanceExpression row when row.ResultType.EdmType is RowType type:
                    return string.Join(", ", row.Arguments.Select((argument, i) => Sql(command, argument) + " AS " + Quote(type.Properties[i].Name)));
                case DbPropertyExpression property:
                    return Sql(command, property.Instance) + "." + Quote(property.Property.Name);
                case DbVariableReferenceExpression variable:
                    return Quote(variable.VariableName);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    return "@" + AddParameter(command, "p" + command.Parameters.Count, constant.Value);
                case DbNullExpression _:
                    return "NULL";
                case DbBinaryExpression binary when Operators.ContainsKey(binary.ExpressionKind):
                    return "(" + Sql(command, binary.Left) + Operators[binary.ExpressionKind] + Sql(command, binary.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Sql(command, not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Sql(command, isNull.Argument) + " IS NULL)";
            }

            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        private static string From(DbCommand command, DbExpressionBinding input)
        {
            return (input.Expression is DbScanExpression scan ? Quote(scan.Target.Name) : "(" + Sql(command, input.Expression) + ")")
                + " AS " + Quote(input.VariableName);
        }

        private static string AddParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
            return name;
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }

    internal class NpgsqlManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Only four store types are declared, far fewer than a full provider's manifest, so a
        /// mapping that needs any other type fails.
        /// </summary>
        private const string Types = "<ProviderManifest Namespace=\"Npgsql\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>"
            + "<Type Name=\"int2\" PrimitiveTypeKind=\"Byte\" />"
            + "<Type Name=\"int4\" PrimitiveTypeKind=\"Int32\" />"
            + "<Type Name=\"text\" PrimitiveTypeKind=\"String\"><FacetDescriptions><MaxLength DefaultValue=\"1073741823\" Constant=\"true\" />"
            + "<Unicode DefaultValue=\"true\" Constant=\"true\" /><FixedLength DefaultValue=\"false\" Constant=\"true\" /></FacetDescriptions></Type>"
            + "<Type Name=\"timestamp\" PrimitiveTypeKind=\"DateTime\"><FacetDescriptions><Precision DefaultValue=\"6\" Constant=\"true\" /></FacetDescriptions></Type>"
            + "</Types></ProviderManifest>";

        public NpgsqlManifest()
            : base(XmlReader.Create(new StringReader(Types)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            // Picks the first declared type with the same primitive kind and ignores the EDM
            // type's facets; a kind not listed makes First throw InvalidOperationException.
            return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind));
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Every information type throws, where a full provider returns readers for its store
            // schema definition and mapping.
            throw new NotSupportedException(informationType);
        }
    }
}
