using System;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2
{
    /// <summary>
    /// A delegate which is created to represent all DynamoDB Callbacks.
    /// </summary>
    /// <typeparam name="T">The response class passed to the callback.</typeparam>
    public delegate void AmazonDynamoCallback<T>(AmazonDynamoResult<T> result);

    /// <summary>
    /// Returns object, so callers must cast to the expected response type.
    /// </summary>
    internal delegate object AsyncCall();
    /// <summary>
    /// Disposable, so dispose the client once its calls are done. Every operation takes the untyped
    /// AmazonServiceCallback, not AmazonDynamoCallback&lt;T&gt;, so handlers must read and cast the
    /// response themselves. Each call returns at once and the outcome, including any error, arrives
    /// only through the callback. BatchWriteItem takes at most 25 put or delete requests and
    /// BatchGetItem at most 100 keys per call. Items the service does not process come back in the
    /// response and must be sent again. Scan reads the whole table, while Query reads by key.
    /// </summary>
    public interface IAmazonDynamoDB : IDisposable
    {
        #region BatchGetItems

        /// <summary>
        /// Initiates the asynchronous execution of the BatchGetItem operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the BatchGetItem operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void BatchGetItemAsync(BatchGetItemRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region UpdateItem

        /// <summary>
        /// Initiates the asynchronous execution of the UpdateItem operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the UpdateItem operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void UpdateItemAsync(UpdateItemRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region BatchWriteItems

        /// <summary>
        /// Initiates the asynchronous execution of the BatchWriteItem operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the BatchWriteItem operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void BatchWriteItemAsync(BatchWriteItemRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region DescribeTable

        /// <summary>
        /// Initiates the asynchronous execution of the DescribeTable operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the DescribeTable operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void DescribeTableAsync(DescribeTableRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region DeleteTable

        /// <summary>
        /// Initiates the asynchronous execution of the DeleteTable operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the DeleteTable operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void DeleteTableAsync(DeleteTableRequest request,
            AmazonServiceCallback callback, object state);
        #endregion

        #region PutItem

        /// <summary>
        /// Initiates the asynchronous execution of the PutItem operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the PutItem operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void PutItemAsync(PutItemRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region GetItem

        /// <summary>
        /// Initiates the asynchronous execution of the GetItem operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the GetItem operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void GetItemAsync(GetItemRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region DeleteItem

        /// <summary>
        /// Initiates the asynchronous execution of the DeleteItem operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the DeleteItem operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void DeleteItemAsync(DeleteItemRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region ListTables

        /// <summary>
        /// Initiates the asynchronous execution of the ListTables operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the ListTables operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void ListTablesAsync(ListTablesRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region UpdateTable

        /// <summary>
        /// Initiates the asynchronous execution of the UpdateTable operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the UpdateTable operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void UpdateTableAsync(UpdateTableRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region Query

        /// <summary>
        /// Initiates the asynchronous execution of the Query operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the Query operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void QueryAsync(QueryRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region Scan

        /// <summary>
        /// Initiates the asynchronous execution of the Scan operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the Scan operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void ScanAsync(ScanRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
        #region CreateTable

        /// <summary>
        /// Initiates the asynchronous execution of the CreateTable operation.
        /// </summary>
        /// <param name="request">Container for the necessary parameters to execute the CreateTable operation.</param>
        /// <param name="callback">An AmazonCallback delegate that is invoked when the operation completes.</param>
        /// <param name="state">A user-defined state object that is passed to the callback.</param>
        void CreateTableAsync(CreateTableRequest request,
            AmazonServiceCallback callback, object state);
        #endregion
    }
}
