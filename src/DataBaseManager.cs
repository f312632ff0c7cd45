/*
 * Sends in-app purchase records to a DynamoDB table, using a Cognito identity as each row's
 * Unique_Id. LoadTable is the entry point. Without an id it goes through FetchUserCognitoId, which
 * stores the id and calls LoadTable again with the same pending payload. Once the table is loaded,
 * a single record goes to InsertPurchaseData and a list goes to UploadPurchaseData, which writes
 * in batches of 25. The PlayerPrefs flags PurcahseDataSubmitted and PurcahseDataUpdated mark
 * completed work. SetCountryStatus can start a paged query that merges server rows into
 * lstPurchaseData and then uploads them again.
 */
using UnityEngine;
using System.Collections.Generic;
using Amazon;
using Amazon.Runtime;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;
using System;
using System.Xml.Linq;
using System.Linq;

public class DataBaseManager : MonoBehaviour {


	private IAmazonDynamoDB _client;
	/// <summary>
	/// Built on first read from the Cognito Credentials in USEast1. Awake reads it once so that
	/// _client is set for the methods that use the field directly.
	/// </summary>
	protected IAmazonDynamoDB Client
	{
		get
		{
			if (_client == null) {
				_client = new AmazonDynamoDBClient (Credentials, RegionEndpoint.USEast1);
			}
			
			return _client;
		}
	}
	
	private DynamoDBContext _context;
	/// <summary>
	/// Uses the _client field, not Client, so it depends on Awake having already created the
	/// client.
	/// </summary>
	public DynamoDBContext Context
	{
		get
		{
			if (_context == null) {
				_context = new DynamoDBContext (_client);
			}
			return _context;
		}		
	}

	/// <summary>
	/// Static, so the loaded table is shared by every instance. It is null until a LoadTableAsync
	/// call succeeds.
	/// </summary>
	private static Table PurchaseDetailsTable;


    public static DataBaseManager instance;

	public bool isTablesLoaded;

	private AWSCredentials _credentials;
	private AWSCredentials Credentials
	{
		get
		{
			if (_credentials == null)
			{
				_credentials = new CognitoAWSCredentials (
					IdentityPoolId, // Identity pool ID
					Amazon.RegionEndpoint.USEast1 // Region
				);
			}
			
			return _credentials;
		}
	}

	private string PurchaseTableName = "purchasedetails_balloon_paradise";

	public string IdentityPoolId = "";


	/// <summary>
	/// Counts failed table loads. LoadTable stops at 5 until OnApplicationFocus resets the count to
	/// 0.
	/// </summary>
	private int totalRetryCount;

	/// <summary>
	/// Holds rows merged from the server query. Several methods have a parameter with the same name
	/// that hides this field inside them.
	/// </summary>
	List<purchasedetails_balloon_paradise> lstPurchaseData = new List<purchasedetails_balloon_paradise>();

	public static string uniqueId = string.Empty;

	public string countrycode = "NA";

	private static AmazonDynamoDBCallback<Document> CB_GetItemsAsync;
	private static Dictionary<string,int> preSortCount;
	// Use this for initialization
	void Awake () {
		// Singleton. A second instance destroys its own GameObject at once.
		if(instance == null){
			instance = this;
		}else{
			DestroyImmediate(gameObject);		
		}

        //set the database identity pool id here
        if (Debug.isDebugBuild)
        {
            IdentityPoolId = "YOUR_DEBUG_IDENTITY_POOL_ID";
        }
        else
        {
            IdentityPoolId = "YOUR_RELEASE_IDENTITY_POOL_ID";
        }

        // A stored id skips the Cognito lookup on later launches.
        uniqueId = PlayerPrefs.GetString("UserUniqueId", string.Empty);

		_client = Client;

	}

	// Use this for initialization
	void Start () {

		if (Constants.AWSSync && GameController.instance.isInternetAvailable())
		{
			LoadTable();
		}
	}

#region Unique Id

	/// <summary>
	/// Runs only in non-debug builds and only until PurcahseDataSubmitted is 1. Each
	/// PurchasedProduct element must carry every attribute read here: a missing one throws on
	/// .Value, and a non-numeric value throws in int.Parse. fbLogin is parsed as a bool and stored
	/// as 1 or 0.
	/// </summary>
	public void CheckForPurcahseDetailsXml()
	{
		if(!Debug.isDebugBuild)
		{
			if(PlayerPrefs.GetInt("PurcahseDataSubmitted", 0) == 0)
			{
				if(GameDataManager.xdoc_PurchaseDetails != null)
				{
					List<XElement> _lstItems = GameDataManager.xdoc_PurchaseDetails.Element("Resources").Elements("PurchasedProduct").ToList();


					if(_lstItems != null && _lstItems.Count > 0)
					{
						List<purchasedetails_balloon_paradise> _purchasedProducts = new List<purchasedetails_balloon_paradise>();
						
						foreach (var item in _lstItems)
						{
							_purchasedProducts.Add(new purchasedetails_balloon_paradise(DataBaseManager.uniqueId, item.Attribute("sku").Value, item.Attribute("price").Value, item.Attribute("date").Value, int.Parse(item.Attribute("levelNumber").Value), int.Parse(item.Attribute("balance").Value), int.Parse(item.Attribute("reason").Value), bool.Parse(item.Attribute("fbLogin").Value) == true ? 1 : 0, int.Parse(item.Attribute("currentEpisode").Value), int.Parse(item.Attribute("levelRetry").Value), int.Parse(item.Attribute("id").Value)));
						}
						
						UploadPurchaseData(_purchasedProducts);
					}
					else
					{
						// An empty list is marked as submitted so that it is not checked again.
						PlayerPrefs.SetInt("PurcahseDataSubmitted", 1);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing when uniqueId is already set. It tries the cached Cognito identity first and
	/// asks the service only when there is none. On an error it only logs, so the pending payload
	/// is dropped.
	/// </summary>
	public void FetchUserCognitoId(purchasedetails_balloon_paradise purchaseData = null, List<purchasedetails_balloon_paradise> lstPurchaseData = null)
	{
		if (GameController.instance.isInternetAvailable())
		{
			if(uniqueId == null || uniqueId == string.Empty)
			{
				CognitoAWSCredentials creds = new CognitoAWSCredentials(IdentityPoolId, RegionEndpoint.USEast1);
				uniqueId = creds.GetCachedIdentityId();
				if(uniqueId == null || uniqueId == string.Empty)
				{
					creds.GetIdentityIdAsync((result) =>
					                         {
						if (result.Exception != null) 
						{
							Debug.LogError("GetIdentityIdAsync Exception: " + result.Exception.Message);
						}
						else
						{
							uniqueId = result.Response;
							
							Debug.LogError("UniqueId: " + uniqueId);
							PlayerPrefs.SetString("UserUniqueId", uniqueId);

							LoadTable(purchaseData, lstPurchaseData);
						}
					});
				}
				else
				{
					PlayerPrefs.SetString("UserUniqueId", uniqueId);

					LoadTable(purchaseData, lstPurchaseData);
				}
			}
		}
	}

	public void LoadTable(purchasedetails_balloon_paradise purchaseData = null, List<purchasedetails_balloon_paradise> lstPurchaseData = null)
	{
		// The identity must come before the table: with no uniqueId the call goes through
		// FetchUserCognitoId and comes back here. When both a single record and a list are passed,
		// only the single record is sent.
		if (GameController.instance.isInternetAvailable() && totalRetryCount < 5)
		{
			if(uniqueId != string.Empty && uniqueId != null)
			{
				if(!isTablesLoaded)
				{
					Table.LoadTableAsync(_client, PurchaseTableName,
					                                   (loadTableResult) =>
					                                   {
						if (loadTableResult.Exception != null)
						{
							totalRetryCount++;

							// Only this error message causes an immediate retry. Other failures
							// just count toward the limit of 5.
							if(loadTableResult.Exception.Message.Contains("Signature not yet current"))
							{
								LoadTable(purchaseData, lstPurchaseData);
							}
						}
						else
						{
							PurchaseDetailsTable = loadTableResult.Result;

							isTablesLoaded = true;
							
							if(purchaseData != null)
							{
								InsertPurchaseData(purchaseData);
							}
							else if(lstPurchaseData != null)
							{
								UploadPurchaseData(lstPurchaseData);
							}
						}
					});
				}
				else
				{
					if(purchaseData != null)
					{
						InsertPurchaseData(purchaseData);
					}
					else if(lstPurchaseData != null)
					{
						UploadPurchaseData(lstPurchaseData);
					}
				}
			}
			else
			{
				FetchUserCognitoId(purchaseData, lstPurchaseData);
			}
		}
	}

#endregion

	//Sync the game date if didnt happen till now
	void OnApplicationFocus(bool isFocus)
	{
		// Retries on regaining focus only after 60 s of runtime and only while the table has not
		// loaded. It resets the retry count first, because LoadTable does nothing once the count
		// has reached 5.
		if(isFocus && !isTablesLoaded &&  Time.realtimeSinceStartup > 60f && Constants.AWSSync)
		{
			totalRetryCount = 0;

			LoadTable();
		}
	}

	private void UploadPurchaseData(List<purchasedetails_balloon_paradise> lstPurchaseData)
	{
		if(GameController.instance.isInternetAvailable())
		{
			if(isTablesLoaded)
			{
				UploadPurchaseDataHelper(lstPurchaseData, 0);
			}
			else{
				// Loading the table first brings the same list back here through LoadTable's
				// callback.
				LoadTable(null, lstPurchaseData);
			}
		}
	}

	/// <summary>
	/// Writes items loopStart up to loopStart + 25, the most puts a single BatchWriteItem request
	/// accepts. The next batch starts only from the success callback. For example, 60 records go
	/// out as 0–24, 25–49 and 50–59. An error logs and stops the chain, leaving the flags unset.
	/// Every row uses the current uniqueId and countrycode, not the values stored in the record.
	/// </summary>
	void UploadPurchaseDataHelper(List<purchasedetails_balloon_paradise> lstPurchaseData, int loopStart)
	{
		List<WriteRequest> _lstWriteRequest = new List<WriteRequest>();

		int loopEnd = 0;

		loopEnd = loopStart + 25;

		if(loopEnd > lstPurchaseData.Count)
		{
			loopEnd = lstPurchaseData.Count;
		}

		for (int index = loopStart; index < loopEnd; index++)
		{
			Dictionary<string, AttributeValue> item = new Dictionary<string, AttributeValue>();

			item.Add("Unique_Id", new AttributeValue { S = uniqueId.ToString() });
			item.Add("Sku", new AttributeValue { S = lstPurchaseData[index].Sku.ToString() });
			item.Add("Price", new AttributeValue { S = lstPurchaseData[index].Price.ToString() });
			item.Add("Purchase_Date", new AttributeValue { S = lstPurchaseData[index].Purchase_Date.ToString() });
			item.Add("LevelNumber", new AttributeValue { N = lstPurchaseData[index].LevelNumber.ToString() });
			item.Add("Balance", new AttributeValue { N = lstPurchaseData[index].Balance.ToString() });
			item.Add("Reason", new AttributeValue { N = lstPurchaseData[index].Reason.ToString() });
			item.Add("FbLogin", new AttributeValue { N = lstPurchaseData[index].FbLogin.ToString() });
			item.Add("CurrentEpisode", new AttributeValue { N = lstPurchaseData[index].CurrentEpisode.ToString() });
			item.Add("LevelRetry", new AttributeValue { N = lstPurchaseData[index].LevelRetry.ToString() });
			item.Add("Id", new AttributeValue { N = lstPurchaseData[index].Id.ToString() });
			item.Add("FB_Id", new AttributeValue { S = FacebookHelper.instance.MeId.ToString() });
			item.Add("CurrancyCode", new AttributeValue { S = countrycode });

			PutRequest putRequest = new PutRequest { Item = item };
			WriteRequest writeRequest = new Amazon.DynamoDBv2.Model.WriteRequest { PutRequest = putRequest };

			_lstWriteRequest.Add(writeRequest);
		}

		Dictionary<string, List<WriteRequest>> requestItems = new Dictionary<string, List<WriteRequest>>();

		requestItems.Add(PurchaseTableName, _lstWriteRequest);

		BatchWriteItemRequest request = new BatchWriteItemRequest { RequestItems = requestItems };

		_client.BatchWriteItemAsync(requestItems, (result) =>
		                            {
			if (result.Exception == null) 
			{
				if(loopEnd < lstPurchaseData.Count)
				{
					UploadPurchaseDataHelper(lstPurchaseData, loopEnd);
				}
				else
				{
					// Both flags are set only after the last batch succeeds.
					PlayerPrefs.SetInt("PurcahseDataSubmitted", 1);
					PlayerPrefs.SetInt("PurcahseDataUpdated", 1);
				}
			}
			else
			{
				Debug.LogError("UploadPurchaseDataHelper Exception: " + result.Exception.Message);
			}
		});
	}


	public void InsertPurchaseData(purchasedetails_balloon_paradise purchaseData)
	{
		if (GameController.instance.isInternetAvailable())
		{
			Amazon.DynamoDBv2.DocumentModel.Document item = new Amazon.DynamoDBv2.DocumentModel.Document();

			item["Unique_Id"] = uniqueId;
			item["Sku"] = purchaseData.Sku;
			item["Price"] = purchaseData.Price;
			item["Purchase_Date"] = purchaseData.Purchase_Date;
			item["LevelNumber"] = purchaseData.LevelNumber;
			item["Balance"] = purchaseData.Balance;
			item["Reason"] = purchaseData.Reason;
			item["FbLogin"] = purchaseData.FbLogin;
			item["CurrentEpisode"] = purchaseData.CurrentEpisode;
			item["LevelRetry"] = purchaseData.LevelRetry;
			item["Id"] = purchaseData.Id;
			item["FB_Id"] = FacebookHelper.instance.MeId;
			item["CurrancyCode"] = countrycode;

			// With no loaded table the record is passed back through LoadTable, which calls this
			// method again once the table is ready.
			if (PurchaseDetailsTable != null)
			{
				PurchaseDetailsTable.PutItemAsync(item, (result) =>
				                                              {
					if (result.Exception != null) 
					{
						Debug.LogError("InsertPurchaseData Exception: " + result.Exception.Message);
					}
					else{
							PlayerPrefs.SetInt("PurcahseDataSubmitted", 1);
							PlayerPrefs.SetInt("PurcahseDataUpdated", 1);
					}
				});
			}
			else
			{
				LoadTable(purchaseData);
			}
		}
	}


	/// <summary>
	/// Stores the code that is written as CurrancyCode on later uploads. It downloads existing rows
	/// only while PurcahseDataUpdated is still 0.
	/// </summary>
	public void SetCountryStatus(string CurrancyCode)
	{
		countrycode = CurrancyCode;

		if(PlayerPrefs.GetInt("PurcahseDataUpdated", 0) == 0)
		{
			GetUserPurchaseData();
		}
	}

	void GetUserPurchaseData()
	{
		if(GameController.instance.isInternetAvailable())
		{
			GetUserPurchaseDataHelper(new QueryRequest(), null);
		}
	}

	/// <summary>
	/// Queries every row whose partition key matches uniqueId, newest sort key first. It follows
	/// LastEvaluatedKey page by page, reusing the same request object. After the last page it sets
	/// PurcahseDataUpdated and uploads the merged list again. On an error the callback does nothing
	/// more, so the flag stays 0 and the next SetCountryStatus call tries again.
	/// </summary>
	void GetUserPurchaseDataHelper(QueryRequest request, Dictionary<string, AttributeValue> lastKeyEvaluated)
	{

		request.TableName = PurchaseTableName;
		
		// KeyCondition (required)
		string filterExpression;
		
		Dictionary<string, AttributeValue> filterExpressionValues = new Dictionary<string, AttributeValue>();
		
		
		filterExpression = "Unique_Id = :v_id";
		filterExpressionValues.Add (":v_id", new AttributeValue { S = uniqueId });
		
		request.KeyConditionExpression = filterExpression;
		request.ExpressionAttributeValues = filterExpressionValues;
		
		// ScanIndexForward (optional, default: true)
		request.ScanIndexForward = false;
		
		// ExclusiveStartKey (optional, default: null)
		request.ExclusiveStartKey = lastKeyEvaluated;
		
		// ReturnConsumedCapacity (optional, default: NONE)
		request.ReturnConsumedCapacity = "TOTAL";
		
		
		_client.QueryAsync( request, (result) => {
			if (result.Exception == null) 
			{
				foreach (Dictionary<string, AttributeValue> attributeList in result.Response.Items)
				{
					FillUserPurchaseData(attributeList);
				}

				lastKeyEvaluated = result.Response.LastEvaluatedKey;

				if (lastKeyEvaluated != null && lastKeyEvaluated.Count > 0)
				{
					GetUserPurchaseDataHelper(request, result.Response.LastEvaluatedKey );
				}
				else
				{
					PlayerPrefs.SetInt("PurcahseDataUpdated", 1);

					if(lstPurchaseData.Count > 0)
					{
						UploadPurchaseData(lstPurchaseData);
					}
				}
			}
		}, null );
	}

	/// <summary>
	/// Copies only the attributes named in the switch. Others, such as CurrancyCode, are ignored. A
	/// row is added only if no row with the same Unique_Id and Id is already in lstPurchaseData, so
	/// the first copy seen is kept.
	/// </summary>
	public void FillUserPurchaseData(Dictionary<string, AttributeValue> attributeList)
	{
		purchasedetails_balloon_paradise newpurcchaseData = new purchasedetails_balloon_paradise();

		foreach (KeyValuePair<string, AttributeValue> kvp in attributeList)
		{
			string attributeName = kvp.Key;
			AttributeValue value = kvp.Value;
			
			switch(attributeName)
			{
			case "Unique_Id":
				newpurcchaseData.Unique_Id = value.S;
				break;

			case "Sku":
				newpurcchaseData.Sku = value.S;
				break;

			case "Price":
				newpurcchaseData.Price = value.S;
				break;

			case "Purchase_Date":
				newpurcchaseData.Purchase_Date = value.S;
				break;

			case "LevelNumber":
				newpurcchaseData.LevelNumber = int.Parse(value.N);
				break;

			case "Balance":
				newpurcchaseData.Balance = int.Parse(value.N);
				break;

			case "Reason":
				newpurcchaseData.Reason = int.Parse(value.N);
				break;

			case "FbLogin":
				newpurcchaseData.FbLogin = int.Parse(value.N);
				break;

			case "CurrentEpisode":
				newpurcchaseData.CurrentEpisode = int.Parse(value.N);
				break;

			case "LevelRetry":
				newpurcchaseData.LevelRetry = int.Parse(value.N);
				break;

			case "Id":
				newpurcchaseData.Id = int.Parse(value.N);
				break;

			case "FB_Id":
				newpurcchaseData.FB_Id = value.S;
				break;

			}

		}

		int index = lstPurchaseData.FindIndex(f => f.Unique_Id == newpurcchaseData.Unique_Id && f.Id == newpurcchaseData.Id);

		if(index < 0)
		{
			lstPurchaseData.Add(newpurcchaseData);
		}
	}

	[DynamoDBTable("purchasedetails_balloon_paradise")]
	public class purchasedetails_balloon_paradise
	{
		public purchasedetails_balloon_paradise(){}
		/// <summary>
		/// Unique_Id is set from the static DataBaseManager.uniqueId when the object is built, not
		/// from the first argument.
		/// </summary>
		public purchasedetails_balloon_paradise(string _uniqueId, string _Sku, string _Price, string _Purcahse_Date, 
		                                   int _LevelNumber, int _Balance, int _Reason, int _FbLogin, int _CurrentEpisode, int _LevelRetry, int _Id)
		{
			Unique_Id = DataBaseManager.uniqueId;
			Sku = _Sku;
			Price = _Price;
			Purchase_Date = _Purcahse_Date;
			LevelNumber = _LevelNumber;
			Balance = _Balance;
			Reason = _Reason;
			FbLogin = _FbLogin;
			CurrentEpisode = _CurrentEpisode;
			LevelRetry = _LevelRetry;
			Id = _Id;
		}

		[DynamoDBHashKey]   //Partition key
		public string Unique_Id { get; set; }
		
		[DynamoDBProperty]
		public string Sku { get; set; }

		[DynamoDBProperty]
		public string Price { get; set; }

		[DynamoDBProperty]
		public string Purchase_Date { get; set; }
		
		[DynamoDBProperty]
		public int LevelNumber { get; set; }
		
		[DynamoDBProperty]
		public int Balance { get; set; }

		[DynamoDBProperty]
		public int Reason { get; set; }
		
		[DynamoDBProperty]
		public int FbLogin { get; set; }

		[DynamoDBProperty]
		public int CurrentEpisode { get; set; }
		
		[DynamoDBProperty]
		public int LevelRetry { get; set; }

		[DynamoDBHashKey]   //Partition key
		public int Id { get; set; }

		[DynamoDBHashKey]   //Partition key
		public string FB_Id { get; set; }

		[DynamoDBHashKey]   //Partition key
		public string CurrancyCode { get; set; }
	}

}
