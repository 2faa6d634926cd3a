// Stand-in for the AWS SDK's DynamoDB client (Amazon.DynamoDBv2) and server: tables kept as JSON files in GAME_CLOUD_DIR/dynamo, for the operations the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2.DocumentModel
{
	public abstract class DynamoDBEntry
	{
	}
}

namespace Amazon.DynamoDBv2
{
	public class AmazonDynamoResult<T>
	{
	}

	public class AmazonDynamoDBClient : IAmazonDynamoDB
	{
		// KeySchema: the key attribute names, taken from the first item written.
		class Table
		{
			public List<string> KeySchema { get; set; }
			public List<Dictionary<string, AttributeValue>> Items { get; set; } = new List<Dictionary<string, AttributeValue>>();
		}

		CognitoAWSCredentials _credentials;

		public AmazonDynamoDBClient(CognitoAWSCredentials credentials, RegionEndpoint region)
		{
			_credentials = credentials;
		}

		public void Dispose()
		{
		}

		void Run(Func<AmazonWebServiceResponse> operation, AmazonServiceCallback callback, object state)
		{
			MainLoop.Post(() =>
			{
				AmazonWebServiceResponse response = null;
				Exception error = null;
				try
				{
					_credentials.GetIdentityId();
					response = operation();
				}
				catch (Exception e)
				{
					error = e;
				}
				callback(new AmazonServiceResult(response, error, state));
			});
		}

		static string TablePath(string name)
		{
			return Storage.Cloud("dynamo", name + ".json");
		}

		static Dictionary<string, AttributeValue> Find(Table table, Dictionary<string, AttributeValue> key)
		{
			// Before the first UpdateItemAsync stores a schema, any key is accepted, and a
			// mismatch throws ArgumentException; DynamoDB checks every key against the table's
			// defined schema, and the SDK reports such failures as AmazonDynamoDBException.
			if (table.KeySchema != null && (key.Count != table.KeySchema.Count || !table.KeySchema.All(key.ContainsKey)))
			{
				throw new ArgumentException("The provided key element does not match the schema: " + string.Join(",", table.KeySchema));
			}
			return table.Items.Find(item => key.All(k =>
			{
				AttributeValue v;
				return item.TryGetValue(k.Key, out v) && v.S == k.Value.S && v.N == k.Value.N;
			}));
		}

		public void GetItemAsync(GetItemRequest request, AmazonServiceCallback callback, object state)
		{
			Run(() => new GetItemResponse { Item = Find(Storage.Read<Table>(TablePath(request.TableName)), request.Key) ?? new Dictionary<string, AttributeValue>() }, callback, state);
		}

		public void BatchGetItemAsync(BatchGetItemRequest request, AmazonServiceCallback callback, object state)
		{
			Run(() => new BatchGetItemResponse { Responses = request.RequestItems.ToDictionary(t => t.Key, t =>
			{
				Table table = Storage.Read<Table>(TablePath(t.Key));
				return t.Value.Keys.Select(k => Find(table, k)).Where(item => item != null).ToList();
			}) }, callback, state);
		}

		public void UpdateItemAsync(UpdateItemRequest request, AmazonServiceCallback callback, object state)
		{
			Run(() =>
			{
				Table table = Storage.Read<Table>(TablePath(request.TableName));
				table.KeySchema = table.KeySchema ?? request.Key.Keys.ToList();
				Dictionary<string, AttributeValue> item = Find(table, request.Key);
				if (item == null)
				{
					table.Items.Add(item = new Dictionary<string, AttributeValue>(request.Key));
				}
				foreach (KeyValuePair<string, AttributeValueUpdate> u in request.AttributeUpdates)
				{
					// DELETE removes the whole attribute even when a value is given; in DynamoDB,
					// a DELETE with a value removes only those elements from a set attribute.
					if (u.Value.Action == AttributeAction.DELETE)
					{
						item.Remove(u.Key);
					}
					else
					{
						item[u.Key] = u.Value.Value;
					}
				}
				Storage.Write(TablePath(request.TableName), table);
				return new UpdateItemResponse();
			}, callback, state);
		}

		/// <summary>
		/// These throw NotSupportedException at once, where the SDK sends the request to the
		/// service.
		/// </summary>
		public void BatchWriteItemAsync(BatchWriteItemRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void CreateTableAsync(CreateTableRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void DeleteItemAsync(DeleteItemRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void DeleteTableAsync(DeleteTableRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void DescribeTableAsync(DescribeTableRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void ListTablesAsync(ListTablesRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void PutItemAsync(PutItemRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void QueryAsync(QueryRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void ScanAsync(ScanRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
		public void UpdateTableAsync(UpdateTableRequest request, AmazonServiceCallback callback, object state) { throw new NotSupportedException(); }
	}
}
