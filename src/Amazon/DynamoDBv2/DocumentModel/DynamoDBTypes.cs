using System;
using Amazon.DynamoDBv2.Model;

namespace Amazon.DynamoDBv2.DocumentModel
{
    #region Public Enums
    /// <summary>
    /// DynamoDB Type of a DynamoDBEntry
    /// </summary>
    public enum DynamoDBEntryType
    {
        /// <summary>
        /// String value
        /// </summary>
        String,
        /// <summary>
        /// Numeric value (stored as string)
        /// </summary>
        Numeric,
        /// <summary>
        /// Binary value
        /// </summary>
        Binary
    }

    /// <summary>
    /// Comparison Operator
    /// </summary>
    public enum QueryOperator
    {
        /// <summary>
        /// DynamoDB '=' operator
        /// </summary>
        Equal,
        /// <summary>
        /// DynamoDB '&lt;=' operator
        /// </summary>
        LessThanOrEqual,
        /// <summary>
        /// DynamoDB '&lt;' operator
        /// </summary>
        LessThan,
        /// <summary>
        /// DynamoDB '&gt;=' operator
        /// </summary>
        GreaterThanOrEqual,
        /// <summary>
        /// DynamoDB '&gt;' operator
        /// </summary>
        GreaterThan,
        /// <summary>
        /// DynamoDB 'BEGINS_WITH' operator
        /// </summary>
        BeginsWith,
        /// <summary>
        /// DynamoDB 'BETWEEN' operator
        /// </summary>
        Between,
    }

    /// <summary>
    /// Operator to combine 2 or more AttributeConditions 
    /// </summary>
    public enum ConditionalOperatorValues
    {
        /// <summary>
        /// And operator
        /// </summary>
        And,
        /// <summary>
        /// Or operator
        /// </summary>
        Or
    }
    #endregion

    #region Internal Enums
    /// <summary>
    /// Mirrors DynamoDB index projections: all attributes, a listed subset, or keys only. Include
    /// needs the list of non-key attribute names.
    /// </summary>
    internal enum ProjectionTypeValues
    {
        All,
        Include,
        KeysOnly
    }

    /// <summary>
    /// Total asks the service to report the capacity a request used. None leaves it out of the
    /// response.
    /// </summary>
    internal enum ReturnConsumedCapacityValues
    {
        None,
        Total
    }
    #endregion
}
