using Amazon.DynamoDBv2.DocumentModel;

namespace Amazon.DynamoDBv2.DataModel
{
    /// <summary>
    /// Provides a mechanism for converting objects to/from their DynamoDB representations.
    /// </summary>
    public interface IPropertyConverter
    {
        /// <summary>
        /// Returns the converted version of the specified value as a DynamoDBEntry.
        /// </summary>
        /// <param name="value">
        /// Property value.
        /// </param>
        /// <returns>
        /// A DynamoDBEntry version of the value.
        /// </returns>
        DynamoDBEntry ToEntry(object value);

        /// <summary>
        /// Returns the converted version of the data value.
        /// </summary>
        /// <param name="entry">
        /// DynamoDBEntry value from the DynamoDB store.
        /// </param>
        /// <returns>
        /// The converted version of the object.
        /// </returns>
        object FromEntry(DynamoDBEntry entry);
    }
}
