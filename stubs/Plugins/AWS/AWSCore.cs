// Stands in for the AWS Mobile SDK for Unity's core and Cognito parts (RegionEndpoint, AWSCredentials, callback results, CognitoAWSCredentials): identities are made locally, nothing dials out.
using System;
using System.Collections.Generic;

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

		public string SystemName { get; private set; }

		RegionEndpoint(string systemName)
		{
			SystemName = systemName;
		}
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials
	{
	}

	public class AsyncOptions
	{
	}

	public class AmazonWebServiceResponse
	{
	}

	public class AmazonServiceResult<TRequest, TResponse>
	{
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> result);
}

namespace Amazon.CognitoIdentity
{
	using Amazon.Runtime;

	public class AmazonCognitoIdentityResult<T>
	{
		public T Response { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonCognitoIdentityCallback<T>(AmazonCognitoIdentityResult<T> result);

	public class CognitoAWSCredentials : AWSCredentials
	{
		// Identities handed out in this process, one per identity pool.
		static readonly Dictionary<string, string> identities = new Dictionary<string, string>();

		string poolId;
		RegionEndpoint region;

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			poolId = identityPoolId ?? string.Empty;
			this.region = region;
		}

		public string GetCachedIdentityId()
		{
			string id;
			return identities.TryGetValue(poolId, out id) ? id : null;
		}

		// Gives the device a local identity id (region:guid) on the next frame.
		public void GetIdentityIdAsync(AmazonCognitoIdentityCallback<string> callback)
		{
			string id = GetCachedIdentityId();
			if (id == null)
			{
				id = region.SystemName + ":" + Guid.NewGuid().ToString();
				identities[poolId] = id;
			}
			PluginCallbacks.Later(() => callback(new AmazonCognitoIdentityResult<string> { Response = id }));
		}
	}
}
