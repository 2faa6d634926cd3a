// Stand-in for the AWS SDK's DynamoDB model (Amazon.DynamoDBv2.Model): attribute values and the requests and responses of IAmazonDynamoDB.
using System.Collections.Generic;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2.Model
{
	/// <summary>
	/// Only S, N, L and M exist here; the SDK's AttributeValue also carries B, SS, NS, BS, BOOL and
	/// NULL.
	/// </summary>
	public class AttributeValue
	{
		public string S { get; set; }
		public string N { get; set; }
		public List<AttributeValue> L { get; set; }
		public Dictionary<string, AttributeValue> M { get; set; }
	}

	/// <summary>
	/// Only PUT and DELETE exist here; the SDK's AttributeAction also has ADD.
	/// </summary>
	public enum AttributeAction
	{
		PUT,
		DELETE
	}

	public class AttributeValueUpdate
	{
		public AttributeValue Value { get; set; }
		public AttributeAction Action { get; set; }
	}

	public class KeysAndAttributes
	{
		public List<Dictionary<string, AttributeValue>> Keys { get; set; } = new List<Dictionary<string, AttributeValue>>();
	}

	public class GetItemRequest
	{
		public string TableName { get; set; }
		public Dictionary<string, AttributeValue> Key { get; set; }
	}

	public class GetItemResponse : AmazonWebServiceResponse
	{
		public Dictionary<string, AttributeValue> Item { get; set; }
	}

	public class UpdateItemRequest
	{
		public string TableName { get; set; }
		public Dictionary<string, AttributeValue> Key { get; set; }
		public Dictionary<string, AttributeValueUpdate> AttributeUpdates { get; set; } = new Dictionary<string, AttributeValueUpdate>();
	}

	public class UpdateItemResponse : AmazonWebServiceResponse
	{
	}

	public class BatchGetItemRequest
	{
		public Dictionary<string, KeysAndAttributes> RequestItems { get; set; } = new Dictionary<string, KeysAndAttributes>();
	}

	public class BatchGetItemResponse : AmazonWebServiceResponse
	{
		public Dictionary<string, List<Dictionary<string, AttributeValue>>> Responses { get; set; }
	}

	public class BatchWriteItemRequest { }
	public class CreateTableRequest { }
	public class DeleteItemRequest { }
	public class DeleteTableRequest { }
	public class DescribeTableRequest { }
	public class ListTablesRequest { }
	public class PutItemRequest { }
	public class QueryRequest { }
	public class ScanRequest { }
	public class UpdateTableRequest { }
}
