// Stand-in: a small Entity Framework 6 provider for PostgreSQL, since NuGet serves none here.
// It writes PostgreSQL SQL for the command trees this site's queries and saves produce, sends
// every value as a parameter, and hands the wire work to Npgsql. Nothing more is covered.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace NpgsqlEF6Stub
{
    public sealed class NpgsqlProviderServices : DbProviderServices
    {
        public static readonly NpgsqlProviderServices Instance = new NpgsqlProviderServices();

        /// <summary>
        /// Gives a fixed manifest token, whereas the Npgsql Entity Framework provider takes the
        /// token from the version of the connected server.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "15";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new Manifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            foreach (var parameter in commandTree.Parameters)
                SqlGenerator.AddParameter(command, parameter.Key, parameter.Value, null);
            command.CommandText = new SqlGenerator(command).Generate(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    sealed class Manifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Declares only int4, bool and text, so GetStoreType throws for any other primitive kind;
        /// the Npgsql provider's manifest maps many more PostgreSQL types.
        /// </summary>
        const string Xml = @"<ProviderManifest Namespace=""Npgsql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest""><Types>
<Type Name=""int4"" PrimitiveTypeKind=""Int32""/>
<Type Name=""bool"" PrimitiveTypeKind=""Boolean""/>
<Type Name=""text"" PrimitiveTypeKind=""String""><FacetDescriptions>
<MaxLength DefaultValue=""1073741823"" Constant=""true""/><Unicode DefaultValue=""true"" Constant=""true""/><FixedLength DefaultValue=""false"" Constant=""true""/>
</FacetDescriptions></Type></Types></ProviderManifest>";

        public Manifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType) =>
            TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));

        public override TypeUsage GetStoreType(TypeUsage edmType) =>
            TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind));

        protected override XmlReader GetDbInformation(string informationType) => throw new NotSupportedException(informationType);
    }

    sealed class SqlGenerator
    {
        readonly NpgsqlCommand command;

        public SqlGenerator(NpgsqlCommand command) { this.command = command; }

        public static string AddParameter(NpgsqlCommand command, string name, TypeUsage type, object value)
        {
            command.Parameters.Add(new NpgsqlParameter
            {
                ParameterName = name,
                DbType = (DbType)Enum.Parse(typeof(DbType), ((PrimitiveType)type.EdmType).PrimitiveTypeKind.ToString()),
                Value = value ?? DBNull.Value
            });
            return "@" + name;
        }

        /// <summary>
        /// Any other command tree or expression throws NotSupportedException here, whereas the
        /// Npgsql provider also translates ordering, comparisons other than equality, joins and
        /// functions.
        /// </summary>
        public string Generate(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    return Query(query.Query);
                case DbInsertCommandTree insert:
                    var sets = insert.SetClauses.Cast<DbSetClause>().ToList();
                    return $"INSERT INTO {Target(insert.Target)} ({string.Join(", ", sets.Select(s => Column(s.Property)))}) " +
                           $"VALUES ({string.Join(", ", sets.Select(s => Scalar(s.Value)))})" +
                           (insert.Returning is DbNewInstanceExpression returning ? " RETURNING " + string.Join(", ", returning.Arguments.Select(Scalar)) : "");
                case DbUpdateCommandTree update:
                    return $"UPDATE {Target(update.Target)} SET " +
                           string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(s => Column(s.Property) + " = " + Scalar(s.Value))) +
                           " WHERE " + Scalar(update.Predicate);
                case DbDeleteCommandTree delete:
                    return $"DELETE FROM {Target(delete.Target)} WHERE {Scalar(delete.Predicate)}";
            }
            throw new NotSupportedException(tree.CommandTreeKind.ToString());
        }

        static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        static string Table(DbScanExpression scan) => Quote(((EntitySet)scan.Target).Table ?? scan.Target.Name);

        static string Target(DbExpressionBinding target) => Table((DbScanExpression)target.Expression) + " AS " + Quote(target.VariableName);

        static string Column(DbExpression property) => Quote(((DbPropertyExpression)property).Property.Name);

        string From(DbExpressionBinding input) => $"({Query(input.Expression)}) AS {Quote(input.VariableName)}";

        string Query(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return "SELECT * FROM " + Table(scan);
                case DbFilterExpression filter:
                    return $"SELECT * FROM {From(filter.Input)} WHERE {Scalar(filter.Predicate)}";
                case DbProjectExpression project:
                    var row = project.Projection as DbNewInstanceExpression;
                    var columns = row == null ? Scalar(project.Projection) : string.Join(", ", row.Arguments.Select((a, i) =>
                        Scalar(a) + " AS " + Quote(((RowType)row.ResultType.EdmType).Properties[i].Name)));
                    return $"SELECT {columns} FROM {From(project.Input)}";
                case DbLimitExpression limit:
                    return $"SELECT * FROM ({Query(limit.Argument)}) AS \"Limit\" LIMIT {Scalar(limit.Limit)}";
                case DbNewInstanceExpression single when single.Arguments.Count == 1:
                    return $"SELECT {Scalar(single.Arguments[0])} AS \"X\"";
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        string Scalar(DbExpression e)
        {
            switch (e)
            {
                case DbPropertyExpression property when property.Instance is DbVariableReferenceExpression variable:
                    return Quote(variable.VariableName) + "." + Quote(property.Property.Name);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    return AddParameter(command, "p" + command.Parameters.Count, constant.ResultType, constant.Value);
                case DbNullExpression _:
                    return "NULL";
                case DbComparisonExpression comparison when comparison.ExpressionKind == DbExpressionKind.Equals:
                    return $"({Scalar(comparison.Left)} = {Scalar(comparison.Right)})";
                case DbAndExpression and:
                    return $"({Scalar(and.Left)} AND {Scalar(and.Right)})";
                case DbOrExpression or:
                    return $"({Scalar(or.Left)} OR {Scalar(or.Right)})";
                case DbNotExpression not:
                    return $"(NOT {Scalar(not.Argument)})";
                case DbIsNullExpression isNull:
                    return $"({Scalar(isNull.Argument)} IS NULL)";
                case DbIsEmptyExpression isEmpty:
                    return $"(NOT EXISTS ({Query(isEmpty.Argument)}))";
                case DbCaseExpression @case:
                    return "(CASE" + string.Concat(@case.When.Select((w, i) => $" WHEN {Scalar(w)} THEN {Scalar(@case.Then[i])}")) +
                           $" ELSE {Scalar(@case.Else)} END)";
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }
    }
}
