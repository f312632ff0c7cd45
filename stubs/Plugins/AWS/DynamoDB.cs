// Stands in for the AWS Mobile SDK for Unity's DynamoDB parts (client, model, document and data-model types, callback style): a small in-memory DynamoDB kept for the life of the process.
using System;
using System.Collections.Generic;
using System.Reflection;
using Amazon.Runtime;
using Amazon.DynamoDBv2.Model;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.DataModel;

namespace Amazon.DynamoDBv2
{
	public class AmazonDynamoDBResult<T>
	{
		public T Result { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonDynamoDBCallback<T>(AmazonDynamoDBResult<T> result);

	public interface IAmazonDynamoDB
	{
		void BatchWriteItemAsync(Dictionary<string, List<WriteRequest>> requestItems, AmazonServiceCallback<BatchWriteItemRequest, BatchWriteItemResponse> callback, AsyncOptions options = null);
		void QueryAsync(QueryRequest request, AmazonServiceCallback<QueryRequest, QueryResponse> callback, AsyncOptions options = null);
	}

	public class AmazonDynamoDBClient : IAmazonDynamoDB
	{
		/// <summary>
		/// The credentials and region are ignored here; the SDK's client uses them to sign and
		/// route each request.
		/// </summary>
		public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region)
		{
		}

		public void BatchWriteItemAsync(Dictionary<string, List<WriteRequest>> requestItems, AmazonServiceCallback<BatchWriteItemRequest, BatchWriteItemResponse> callback, AsyncOptions options = null)
		{
			AmazonServiceResult<BatchWriteItemRequest, BatchWriteItemResponse> result = new AmazonServiceResult<BatchWriteItemRequest, BatchWriteItemResponse>();
			int count = 0;
			foreach (List<WriteRequest> writes in requestItems.Values)
				count += writes.Count;
			if (count == 0 || count > 25)
			{
				result.Exception = new Exception("ValidationException: a batch write takes 1 to 25 requests, got " + count);
			}
			else
			{
				foreach (KeyValuePair<string, List<WriteRequest>> table in requestItems)
				{
					foreach (WriteRequest write in table.Value)
					{
						if (write.PutRequest != null)
							LocalDynamoDB.Put(table.Key, write.PutRequest.Item);
					}
				}
				// Each put is stored at once and the response never lists unprocessed items, while
				// DynamoDB may leave some for the caller to retry.
				result.Response = new BatchWriteItemResponse();
			}
			PluginCallbacks.Later(() => callback(result));
		}

		public void QueryAsync(QueryRequest request, AmazonServiceCallback<QueryRequest, QueryResponse> callback, AsyncOptions options = null)
		{
			AmazonServiceResult<QueryRequest, QueryResponse> result = new AmazonServiceResult<QueryRequest, QueryResponse>();
			try
			{
				// The whole match comes back in one response with an empty LastEvaluatedKey, and
				// ExclusiveStartKey and ReturnConsumedCapacity are ignored; DynamoDB splits large
				// results into pages.
				result.Response = new QueryResponse { Items = LocalDynamoDB.Query(request), LastEvaluatedKey = new Dictionary<string, AttributeValue>() };
			}
			catch (Exception e)
			{
				result.Exception = e;
			}
			PluginCallbacks.Later(() => callback(result));
		}
	}

	// The tables: items kept in the order written; an item replaces the one with the same key.
	static class LocalDynamoDB
	{
		static readonly Dictionary<string, List<Dictionary<string, AttributeValue>>> tables = new Dictionary<string, List<Dictionary<string, AttributeValue>>>();
		static readonly Dictionary<string, List<string>> keys = new Dictionary<string, List<string>>();

		static List<Dictionary<string, AttributeValue>> Items(string tableName)
		{
			List<Dictionary<string, AttributeValue>> items;
			if (!tables.TryGetValue(tableName, out items))
			{
				items = new List<Dictionary<string, AttributeValue>>();
				tables[tableName] = items;
			}
			return items;
		}

		public static void Put(string tableName, Dictionary<string, AttributeValue> item)
		{
			List<string> key = KeyOf(tableName) ?? new List<string>(item.Keys);
			List<Dictionary<string, AttributeValue>> items = Items(tableName);
			items.RemoveAll(old => SameKey(old, item, key));
			items.Add(new Dictionary<string, AttributeValue>(item));
		}

		// Key conditions of the form "a = :x" joined by AND.
		public static List<Dictionary<string, AttributeValue>> Query(QueryRequest request)
		{
			Dictionary<string, AttributeValue> wanted = new Dictionary<string, AttributeValue>();
			// Only equality conditions are understood; range operators and begins_with on a sort
			// key, which DynamoDB accepts, throw here.
			foreach (string part in request.KeyConditionExpression.Split(new string[] { " AND ", " and " }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] sides = part.Split('=');
				if (sides.Length != 2 || request.ExpressionAttributeValues == null || !request.ExpressionAttributeValues.ContainsKey(sides[1].Trim()))
					throw new Exception("ValidationException: unsupported key condition: " + part.Trim());
				wanted[sides[0].Trim()] = request.ExpressionAttributeValues[sides[1].Trim()];
			}
			List<Dictionary<string, AttributeValue>> found = Items(request.TableName).FindAll(item => SameKey(item, wanted, new List<string>(wanted.Keys)));
			// Results stay in write order, reversed when ScanIndexForward is false; DynamoDB
			// orders them by the sort key.
			if (!request.ScanIndexForward)
				found.Reverse();
			return found;
		}

		static bool SameKey(Dictionary<string, AttributeValue> a, Dictionary<string, AttributeValue> b, List<string> key)
		{
			foreach (string name in key)
			{
				AttributeValue x, y;
				a.TryGetValue(name, out x);
				b.TryGetValue(name, out y);
				if (x == null || y == null || x.S != y.S || x.N != y.N)
					return false;
			}
			return true;
		}

		// The key of a table: the properties marked [DynamoDBHashKey] on the model class that names the table
		// with [DynamoDBTable]; without such a class every attribute of the item counts.
		static List<string> KeyOf(string tableName)
		{
			List<string> key;
			if (keys.TryGetValue(tableName, out key))
				return key;
			key = new List<string>();
			foreach (Type type in typeof(LocalDynamoDB).Assembly.GetTypes())
			{
				DynamoDBTableAttribute table = (DynamoDBTableAttribute)Attribute.GetCustomAttribute(type, typeof(DynamoDBTableAttribute));
				if (table == null || table.TableName != tableName)
					continue;
				foreach (PropertyInfo property in type.GetProperties())
				{
					if (Attribute.IsDefined(property, typeof(DynamoDBHashKeyAttribute)))
						key.Add(property.Name);
				}
			}
			keys[tableName] = key.Count > 0 ? key : null;
			return keys[tableName];
		}
	}
}

namespace Amazon.DynamoDBv2.Model
{
	public class AttributeValue
	{
		public string S { get; set; }
		public string N { get; set; }
	}

	public class PutRequest
	{
		public Dictionary<string, AttributeValue> Item { get; set; }
	}

	public class WriteRequest
	{
		public PutRequest PutRequest { get; set; }
	}

	public class BatchWriteItemRequest
	{
		public Dictionary<string, List<WriteRequest>> RequestItems { get; set; }
	}

	public class BatchWriteItemResponse : AmazonWebServiceResponse
	{
	}

	public class QueryRequest
	{
		public string TableName { get; set; }
		public string KeyConditionExpression { get; set; }
		public Dictionary<string, AttributeValue> ExpressionAttributeValues { get; set; }
		public bool ScanIndexForward { get; set; } = true;
		public Dictionary<string, AttributeValue> ExclusiveStartKey { get; set; }
		public string ReturnConsumedCapacity { get; set; }
	}

	public class QueryResponse : AmazonWebServiceResponse
	{
		public List<Dictionary<string, AttributeValue>> Items { get; set; }
		public Dictionary<string, AttributeValue> LastEvaluatedKey { get; set; }
	}
}

namespace Amazon.DynamoDBv2.DocumentModel
{
	public class DynamoDBEntry
	{
		internal AttributeValue Value;

		public static implicit operator DynamoDBEntry(string value)
		{
			return new DynamoDBEntry { Value = new AttributeValue { S = value } };
		}

		public static implicit operator DynamoDBEntry(int value)
		{
			return new DynamoDBEntry { Value = new AttributeValue { N = value.ToString() } };
		}
	}

	public class Document
	{
		readonly Dictionary<string, DynamoDBEntry> attributes = new Dictionary<string, DynamoDBEntry>();

		public DynamoDBEntry this[string key]
		{
			get { return attributes[key]; }
			set { attributes[key] = value; }
		}

		internal Dictionary<string, AttributeValue> ToAttributeMap()
		{
			Dictionary<string, AttributeValue> map = new Dictionary<string, AttributeValue>();
			foreach (KeyValuePair<string, DynamoDBEntry> pair in attributes)
			{
				if (pair.Value != null && (pair.Value.Value.S != null || pair.Value.Value.N != null))
					map[pair.Key] = pair.Value.Value;
			}
			return map;
		}
	}

	public class Table
	{
		string tableName;

		public static void LoadTableAsync(IAmazonDynamoDB client, string tableName, AmazonDynamoDBCallback<Table> callback)
		{
			// Any name loads at once; the SDK describes the table first and reports an error for
			// one that does not exist.
			Table table = new Table { tableName = tableName };
			PluginCallbacks.Later(() => callback(new AmazonDynamoDBResult<Table> { Result = table }));
		}

		public void PutItemAsync(Document document, AmazonDynamoDBCallback<Document> callback)
		{
			LocalDynamoDB.Put(tableName, document.ToAttributeMap());
			PluginCallbacks.Later(() => callback(new AmazonDynamoDBResult<Document>()));
		}
	}
}

namespace Amazon.DynamoDBv2.DataModel
{
	public class DynamoDBContext
	{
		/// <summary>
		/// The client is ignored.
		/// </summary>
		public DynamoDBContext(IAmazonDynamoDB client)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class DynamoDBTableAttribute : Attribute
	{
		public string TableName { get; private set; }

		public DynamoDBTableAttribute(string tableName)
		{
			TableName = tableName;
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DynamoDBHashKeyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DynamoDBPropertyAttribute : Attribute
	{
	}
}
