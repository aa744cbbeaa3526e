/*
 * Implements the authorization service interface as a blocking HTTP client. Each member posts a
 * JSON-serialized transport request to a short path under the configured base URL, then copies
 * fields of the deserialized response into its out parameters. Every member that calls TryExecute
 * maps its false result to null, zero or NoPermission outputs plus StorageResult.ServerError. On
 * success it returns whatever Status the server sent. TryExecute chooses between a per-call
 * WebRequest and one shared HttpClient, according to a flag fixed at construction. The role-based
 * members throw NotSupportedException instead of calling the service.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization
{
	[Obsolete("Реализация старого контракта ЦСУД")]
	internal class CsudAuthorizationServiceClient: ICsudAuthorizationService2
	{
		/// <summary>
		/// Created once in the constructor and reused by every HttpClient-path call, so requests
		/// resolve against the same BaseAddress.
		/// </summary>
		private readonly HttpClient client;
		/// <summary>
		/// Kept with its trailing slash so the WebRequest path can build addresses by plain string
		/// concatenation.
		/// </summary>
		private readonly string serviceUrl;

		/// <summary>
		/// Fixed for the instance's lifetime; true routes TryExecute through WebRequest, false
		/// routes it through the shared HttpClient.
		/// </summary>
		private readonly bool useWebRequest;

		public CsudAuthorizationServiceClient(string serviceUrl, bool useWebRequest)
		{
			if (serviceUrl[serviceUrl.Length - 1] != '/')
				serviceUrl += '/';

			this.serviceUrl = serviceUrl;
			this.useWebRequest = useWebRequest;
			this.client = new HttpClient { BaseAddress = new Uri(serviceUrl) };
		}
		
		/// <summary>
		/// Returns true only when a response body was read and deserialized; on false, result is
		/// default and exception holds whatever was thrown, or stays null when nothing threw.
		/// </summary>
		private bool TryExecute<TResponse>(string url, object request, out TResponse result, out Exception exception)
		{
			exception = null;
			
			if (this.useWebRequest)
			{
				try
				{
					var address = this.serviceUrl + url;
					// A new request object is built for every call, because a WebRequest can be
					// sent only once.
					var webRequest = WebRequest.CreateHttp(address);
					webRequest.Method = WebRequestMethods.Http.Post;
					webRequest.ContentType = "application/json";

					using (var requestStream = webRequest.GetRequestStream())
					{
						// The request stream is disposed before GetResponse so the body is
						// complete when the request is sent.
						Serializer.Serialize(requestStream, request);
					}

					// GetResponse throws WebException for error status codes, so on this path an
					// HTTP failure reaches the catch block with the exception recorded.
					using (var response = webRequest.GetResponse())
					{
						using (var stream = response.GetResponseStream())
						{
							result = Serializer.Deserialize<TResponse>(stream);
							return true;
						}
					}
				}
				catch (Exception e)
				{
					// Disposing the error response carried by a WebException releases its
					// connection. A failure during that disposal is swallowed so the original
					// exception is the one reported.
					try
					{
						(e as WebException)?.Response?.Dispose();
					}
					catch
					{
						//ignored
					}

					exception = e;
				}
			}
			else
			{
				try
				{
					var content = Serializer.SerializeToHttpContent(request);
					// GetAwaiter().GetResult() blocks the caller and rethrows the task's own
					// exception rather than wrapping it in an AggregateException.
					using (var response = this.client.PostAsync(url, content).GetAwaiter().GetResult())
					{
						// Unlike the WebRequest path, a non-success status throws nothing here, so
						// it falls through to the false return with exception still null.
						if (response.IsSuccessStatusCode)
						{
							using (var stream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
							{
								result = Serializer.Deserialize<TResponse>(stream);
								return true;
							}
						}
					}
				}
				catch (Exception e)
				{
					exception = e;
				}
			}

			// Reached by every failure path of both branches, so callers always get
			// default(TResponse) alongside false.
			result = default(TResponse);
			return false;
		}

		/// <summary>
		/// Async counterpart that uses only the HttpClient and reports failure through the tuple's
		/// first item. Every exception is swallowed, so no error detail reaches the caller.
		/// </summary>
		private async Task<(bool, TResponse)> TryExecuteAsync<TResponse>(string url, object request)
		{
			try
			{
				// Any exception raised while posting or reading the response jumps to the empty
				// catch and ends at the (false, default) return.
				var response = await this.client.PostAsync(url, Serializer.SerializeToHttpContent(request));
				if (response.IsSuccessStatusCode)
				{
					using (var stream = await response.Content.ReadAsStreamAsync())
					{
						var result = await Serializer.DeserializeAsync<TResponse>(stream);
						return (true, result);
					}
				}
			}
			catch
			{
				//ignored
			}

			return (false, default(TResponse));
		}

		/// <summary>
		/// No request object is sent and there is no status to return; failure is signalled only by
		/// the empty array.
		/// </summary>
		void ICsudAuthorizationService2.GetPrimaryStorageToken(out byte[] storageToken)
		{
			var isSuccess = TryExecute("st", null, out StorageTokenTransportResponse response, out _);
			if (!isSuccess)
			{
				// An empty array rather than null, so callers can test Length without a null
				// check.
				storageToken = Array.Empty<byte>();
				return;
			}

			storageToken = response.StorageToken;
		}

		/// <summary>
		/// Posts the current token to "ust" and hands back the server's replacement, together with
		/// the status the server reported.
		/// </summary>
		StorageResult ICsudAuthorizationService2.UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken)
		{
			var request = new StorageTokenTransportRequest
			{
				StorageToken = storageToken
			};

			var isSuccess = TryExecute("ust", request, out StorageTokenTransportResponse response, out _);
			if (!isSuccess)
			{
				// default(byte[]) is null, so on failure the caller gets no token, unlike
				// GetPrimaryStorageToken's empty array.
				newStorageToken = default(byte[]);
				return StorageResult.ServerError;
			}

			newStorageToken = response.StorageToken;
			return response.Status;
		}

		StorageResult ICsudAuthorizationService2.AuthorizeRole(byte[] storageToken, string sid, string subsystem, string role,
			out AuthorizationResult authorizationResult)
		{
			// Role checks are not offered by this client; the same holds for every role-based
			// member below.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Sends a one-element permission list with no structure context, and surfaces TryExecute's
		/// exception so the caller can see why a call failed.
		/// </summary>
		StorageResult ICsudAuthorizationService2.AuthorizeOperation(byte[] storageToken, string sid,
			string subsystem, string operation, out AuthorizationResult authorizationResult, out Exception exception)
		{
			var request = new AuthorizeTransportRequest
			{
				StorageToken = storageToken,
				User = sid,
				Permissions = new[]
				{
					new Permission
					{
						Subsystem = subsystem,
						Operation = operation,
						StructureContext = null
					}
				}
			};

			var isSuccess = TryExecute("as", request, out AuthorizeTransportResponse response, out exception);
			if (!isSuccess)
			{
				authorizationResult = AuthorizationResult.NoPermission;
				return StorageResult.ServerError;
			}

			// If Results is null, ?. yields null and "null > 0" is false, so the result falls back
			// to NoPermission; an empty array does the same. Otherwise element 0 answers the
			// single permission sent.
			authorizationResult = response.Results?.Length > 0 ? response.Results[0] : AuthorizationResult.NoPermission;
			return response.Status;
		}

		StorageResult ICsudAuthorizationService2.AuthorizeRole(byte[] storageToken, string sid, string subsystem, string role, ushort context,
			out AuthorizationResult authorizationResult)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Same as the overload above, except the permission carries a structure context.
		/// </summary>
		StorageResult ICsudAuthorizationService2.AuthorizeOperation(byte[] storageToken, string sid, string subsystem, string operation,
			ushort context, out AuthorizationResult authorizationResult, out Exception exception)
		{
			var request = new AuthorizeTransportRequest
			{
				StorageToken = storageToken,
				User = sid,
				Permissions = new[]
				{
					new Permission
					{
						Subsystem = subsystem,
						Operation = operation,
						StructureContext = context.ToString()
					}
				}
			};

			var isSuccess = TryExecute("as", request, out AuthorizeTransportResponse response, out exception);
			if (!isSuccess)
			{
				authorizationResult = AuthorizationResult.NoPermission;
				return StorageResult.ServerError;
			}

			authorizationResult = response.Results?.Length > 0 ? response.Results[0] : AuthorizationResult.NoPermission;
			return response.Status;
		}

		/// <summary>
		/// Batch form: builds one permission per input, and the results array is passed through
		/// unchanged, so pairing it with the inputs relies on the server keeping their order. A
		/// null permissions array makes Select throw ArgumentNullException.
		/// </summary>
		StorageResult ICsudAuthorizationService2.AuthorizeMultiple(byte[] storageToken, string sid,
			PermissionString[] permissions, out AuthorizationResult[] results, out Exception exception)
		{
			var request = new AuthorizeTransportRequest
			{
				StorageToken = storageToken,
				User = sid,
				Permissions = permissions.Select(x => x is PermissionStringWithContext ? new Permission
				{
					Subsystem = x.Subsystem,
					Operation = x.Name,
					StructureContext = (x as PermissionStringWithContext)?.Context.ToString(),
				} : new Permission
				{
					Subsystem = x.Subsystem,
					Operation = x.Name,
					StructureContext = null
				}).ToArray()
			};

			var isSuccess = TryExecute("as", request, out AuthorizeTransportResponse response, out exception);
			if (!isSuccess)
			{
				// Null, not an empty array, so callers must check the returned status before
				// touching results.
				results = null;
				return StorageResult.ServerError;
			}

			results = response.Results;
			return response.Status;
		}

		StorageResult ICsudAuthorizationService2.AuthorizeRoleAndGetContexts(byte[] storageToken, string sid, string subsystem,
			string role, out ushort[] contexts, out AuthorizationResult authorizationResult)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Asks the "asc" endpoint for the structure contexts in which the operation is allowed, as
		/// well as the overall result.
		/// </summary>
		StorageResult ICsudAuthorizationService2.AuthorizeOperationAndGetContexts(byte[] storageToken, string sid,
			string subsystem, string operation, out ushort[] contexts, out AuthorizationResult authorizationResult)
		{
			var request = new StructContextTransportRequest
			{
				StorageToken = storageToken,
				User = sid,
				Subsystem = subsystem,
				Operation = operation
			};

			var isSuccess = TryExecute("asc", request, out StructContextTransportResponse response, out _);
			if (!isSuccess)
			{
				contexts = null;
				authorizationResult = AuthorizationResult.NoPermission;
				return StorageResult.ServerError;
			}

			contexts = response.StructContexts;
			authorizationResult = response.Result;
			return response.Status;
		}

		/// <summary>
		/// Fetches a user's permissions within one subsystem, along with the structure-context
		/// lists those permissions refer to.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetUserPermissions(byte[] storageToken, string sid, string subsystem,
			out StructContextList[] structContexts, out UserPermission[] permissions)
		{
			var request = new UserPermissionsTransportRequest
			{
				StorageToken = storageToken,
				User = sid,
				Subsystem = subsystem
			};

			var isSuccess = TryExecute("up", request, out UserPermissionsTransportResponse response, out _);
			if (!isSuccess)
			{
				structContexts = null;
				permissions = null;
				return StorageResult.ServerError;
			}

			// Copies only the Contexts of each transport item into a new StructContextList,
			// building the public type from the transport type.
			structContexts = response.StructContexts.Select(x => new StructContextList { Contexts = x.Contexts }).ToArray();
			permissions = response.Permissions;
			return response.Status;
		}

		/// <summary>
		/// Overload without a context: sends -1 as the structure context, which a ushort context
		/// from the other overload (0 to 65535) can never equal.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetAssignmentsForOperation(byte[] storageToken, string subsystem,
			string operation, out SidCollection[] sidCollection)
		{
			var request = new AssignmentsTransportRequest
			{
				StorageToken = storageToken,
				Subsystem = subsystem,
				Operation = operation,
				StructContext = -1
			};

			var isSuccess = TryExecute("asm", request, out AssignmentsTransportResponse response, out _);
			if (!isSuccess)
			{
				sidCollection = null;
				return StorageResult.ServerError;
			}

			// UserCollection from the "asm" response is returned as is, one SidCollection per
			// element.
			sidCollection = response.UserCollection;
			return response.Status;
		}

		StorageResult ICsudAuthorizationService2.GetAssignmentsForRole(byte[] storageToken, string subsystem, string role,
			out SidCollection[] sidCollection)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Same "asm" call as above, but with a real context in place of -1.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetAssignmentsForOperation(byte[] storageToken, string subsystem, string operation,
			ushort context, out SidCollection[] sidCollection)
		{
			var request = new AssignmentsTransportRequest
			{
				StorageToken = storageToken,
				Subsystem = subsystem,
				Operation = operation,
				StructContext = context
			};

			var isSuccess = TryExecute("asm", request, out AssignmentsTransportResponse response, out _);
			if (!isSuccess)
			{
				sidCollection = null;
				return StorageResult.ServerError;
			}

			sidCollection = response.UserCollection;
			return response.Status;
		}

		StorageResult ICsudAuthorizationService2.GetAssignmentsForRole(byte[] storageToken, string subsystem, string role,
			ushort context, out SidCollection[] sidCollection)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reads the metadata version from the "m" endpoint.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetMetadataVersion(byte[] storageToken, out long mtid)
		{
			var request = new StorageTokenTransportRequest { StorageToken = storageToken };
			var isSuccess = TryExecute("m", request, out MetadataVersionTransportResponse response, out _);
			if (!isSuccess)
			{
				mtid = default(long);
				return StorageResult.ServerError;
			}

			mtid = response.Mtid;
			return response.Status;
		}

		/// <summary>
		/// Uses the same "m" request as GetMetadataVersion and reads only its Utid field, so both
		/// versions come from one kind of call.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetUsersVersion(byte[] storageToken, out long utid)
		{
			var request = new StorageTokenTransportRequest { StorageToken = storageToken };
			var isSuccess = TryExecute("m", request, out MetadataVersionTransportResponse response, out _);
			if (!isSuccess)
			{
				utid = default(long);
				return StorageResult.ServerError;
			}

			utid = response.Utid;
			return response.Status;
		}

		/// <summary>
		/// Names and ids come back as two separate arrays from the "sb" response; no pairing
		/// between them is checked here.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetSubsystems(byte[] storageToken, out string[] names, out int[] ids)
		{
			var request = new StorageTokenTransportRequest { StorageToken = storageToken };
			var isSuccess = TryExecute("sb", request, out SubsystemsTransportResponse response, out _);
			if (!isSuccess)
			{
				names = null;
				ids = null;
				return StorageResult.ServerError;
			}

			names = response.Names;
			ids = response.Ids;
			return response.Status;
		}

		/// <summary>
		/// Resolves operation names within a subsystem to ids. The ids array is taken from the
		/// response unchanged, so its length is whatever the server sends.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetOperations(byte[] storageToken, int subsystemId,
			string[] names, out int[] ids)
		{
			var request = new OperationIdsTransportRequest
			{
				StorageToken = storageToken,
				SubsystemId = subsystemId,
				Names = names
			};

			var isSuccess = TryExecute("oid", request, out OperationIdsTransportResponse response, out _);
			if (!isSuccess)
			{
				ids = null;
				return StorageResult.ServerError;
			}

			ids = response.Ids;
			return response.Status;
		}

		/// <summary>
		/// Lists a subsystem's operation permissions as parallel name and id arrays, taken
		/// unchanged from the "p" response.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetOperationPermissions(byte[] storageToken, string subsystem,
			out string[] names, out int[] ids)
		{
			var request = new SubsystemPermissionTransportRequest
			{
				StorageToken = storageToken,
				Subsystem = subsystem,
			};

			var isSuccess = TryExecute("p", request, out SubsystemPermissionTransportResponse response, out _);
			if (!isSuccess)
			{
				names = null;
				ids = null;
				return StorageResult.ServerError;
			}

			names = response.Names;
			ids = response.Ids;
			return response.Status;
		}

		/// <summary>
		/// Id-based check: without a structure context it sends -1, the same convention as
		/// GetAssignmentsForOperation.
		/// </summary>
		StorageResult ICsudAuthorizationService2.Authorize(byte[] storageToken, int uid,
			int permissionId, out AuthorizationResult authorizationResult)
		{
			var request = new AuthorizeByIdTransportRequest
			{
				StorageToken = storageToken,
				Uid = uid,
				Permissions = new[]
				{
					new PermissionById
					{
						PermissionId = permissionId,
						StructContext = -1
					}
				}
			};

			var isSuccess = TryExecute("ai", request, out AuthorizeTransportResponse response, out _);
			if (!isSuccess)
			{
				authorizationResult = AuthorizationResult.NoPermission;
				return StorageResult.ServerError;
			}

			// Same fallback as in AuthorizeOperation: a null or empty Results array gives
			// NoPermission.
			authorizationResult = response.Results?.Length > 0 ? response.Results[0] : AuthorizationResult.NoPermission;
			return response.Status;
		}

		/// <summary>
		/// Same as above, with the ushort structure context sent as a number rather than as text.
		/// </summary>
		StorageResult ICsudAuthorizationService2.Authorize(byte[] storageToken, int uid,
			int permissionId, ushort structContext, out AuthorizationResult authorizationResult)
		{
			var request = new AuthorizeByIdTransportRequest
			{
				StorageToken = storageToken,
				Uid = uid,
				Permissions = new[]
				{
					new PermissionById
					{
						PermissionId = permissionId,
						StructContext = structContext
					}
				}
			};

			var isSuccess = TryExecute("ai", request, out AuthorizeTransportResponse response, out _);
			if (!isSuccess)
			{
				authorizationResult = AuthorizationResult.NoPermission;
				return StorageResult.ServerError;
			}

			authorizationResult = response.Results?.Length > 0 ? response.Results[0] : AuthorizationResult.NoPermission;
			return response.Status;
		}

		/// <summary>
		/// Posts to "aic" and returns the structure contexts in which the permission holds, along
		/// with the overall result.
		/// </summary>
		StorageResult ICsudAuthorizationService2.Authorize(byte[] storageToken, int uid,
			int permissionId, out ushort[] structContexts, out AuthorizationResult authorizationResult)
		{
			var request = new StructContextByIdTransportRequest
			{
				StorageToken = storageToken,
				Uid = uid,
				PermissionId = permissionId
			};

			var isSuccess = TryExecute("aic", request, out StructContextTransportResponse response, out _);
			if (!isSuccess)
			{
				structContexts = null;
				authorizationResult = AuthorizationResult.NoPermission;
				return StorageResult.ServerError;
			}

			structContexts = response.StructContexts;
			authorizationResult = response.Result;
			return response.Status;
		}

		/// <summary>
		/// Starts a paged user listing limited to a version range and a page size. Later pages go
		/// through GetUsersNextPage with a cookie supplied by the caller.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetUsersFirstPage(byte[] storageToken, long minVersion, long maxVersion,
			int pageSize, out UsersResponse response)
		{
			var request = new UsersFirstPageTransportRequest
			{
				StorageToken = storageToken,
				MinVersion = minVersion,
				MaxVersion = maxVersion,
				PageSize = pageSize
			};

			var isSuccess = TryExecute("uf", request, out UsersTransportResponse transportResponse, out _);
			if (!isSuccess)
			{
				response = null;
				return StorageResult.ServerError;
			}

			response = transportResponse.Response;
			return transportResponse.Status;
		}

		/// <summary>
		/// Continues paging by sending only the token and the caller's cookie; the version range
		/// and page size are not sent again.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetUsersNextPage(byte[] storageToken, UsersRequestCookie cookie,
			out UsersResponse response)
		{
			var request = new UsersTransportRequest
			{
				StorageToken = storageToken,
				Cookie = cookie
			};

			var isSuccess = TryExecute("un", request, out UsersTransportResponse transportResponse, out _);
			if (!isSuccess)
			{
				response = null;
				return StorageResult.ServerError;
			}

			response = transportResponse.Response;
			return transportResponse.Status;
		}

		/// <summary>
		/// Looks up a user by sid; on failure both outputs are zero rather than left unassigned.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetUser(byte[] storageToken, string sid, out int userId,
			out long utid)
		{
			var request = new UsersIdTransportRequest
			{
				StorageToken = storageToken,
				User = sid
			};

			var isSuccess = TryExecute("u", request, out UsersIdTransportResponse transportResponse, out _);
			if (!isSuccess)
			{
				userId = 0;
				utid = 0;
				return StorageResult.ServerError;
			}

			userId = transportResponse.UserId;
			utid = transportResponse.Utid;
			return transportResponse.Status;
		}

		/// <summary>
		/// On failure both pgResult and the returned status are ServerError, so either value alone
		/// shows that the call failed.
		/// </summary>
		StorageResult ICsudAuthorizationService2.CreatePermissionGroup(byte[] storageToken, int[] permissionIds, int leasingTime, 
			string description, out long groupId, out int[] invalidPermissionIds, out PermissionGroupResult pgResult)
		{
			var request = new CreatePermissionGroupTransportRequest
			{
				StorageToken = storageToken,
				PermissionIds = permissionIds,
				LeasingTime = leasingTime,
				Description = description
			};

			var isSuccess = TryExecute("cpg", request, out CreatePermissionGroupTransportResponse response, out _);
			if (!isSuccess)
			{
				groupId = 0;
				invalidPermissionIds = null;
				pgResult = PermissionGroupResult.ServerError;
				return StorageResult.ServerError;
			}

			groupId = response.GroupId;
			invalidPermissionIds = response.InvalidPermissionIds;
			pgResult = response.Result;
			return response.Status;
		}

		/// <summary>
		/// Deletes the group by id and reports the outcome through both the group result and the
		/// storage status.
		/// </summary>
		StorageResult ICsudAuthorizationService2.DeletePermissionGroup(byte[] storageToken, long groupId, 
			out PermissionGroupResult pgResult)
		{
			var request = new DeletePermissionGroupTransportRequest
			{
				StorageToken = storageToken,
				GroupId = groupId
			};

			var isSuccess = TryExecute("dpg", request, out DeletePermissionGroupTransportResponse response, out _);
			if (!isSuccess)
			{
				pgResult = PermissionGroupResult.ServerError;
				return StorageResult.ServerError;
			}

			pgResult = response.Result;
			return response.Status;
		}

		/// <summary>
		/// Reports permission-group details for the given user ids and lists the ids the server
		/// rejected.
		/// </summary>
		StorageResult ICsudAuthorizationService2.GetUsersByPermissionGroup(byte[] storageToken, int[] userIds, long groupId, 
			out StructContextList[] structContexts, out UserPermissionInfo[] permissions, out int[] invalidUserIds, 
			out PermissionGroupResult pgResult)
		{
			var request = new UsersByPermissionGroupTransportRequest()
			{
				StorageToken = storageToken,
				UserIds = userIds,
				GroupId = groupId
			};

			var isSuccess = TryExecute("upg", request, out UsersByPermissionGroupTransportResponse response, out _);
			if (!isSuccess)
			{
				structContexts = null;
				permissions = null;
				invalidUserIds = null;
				pgResult = PermissionGroupResult.ServerError;
				return StorageResult.ServerError;
			}

			// The same transport-to-StructContextList copy as in GetUserPermissions.
			structContexts = response.StructContexts.Select(x => new StructContextList { Contexts = x.Contexts }).ToArray();
			permissions = response.Permissions;
			invalidUserIds = response.InvalidUserIds;
			pgResult = response.Result;
			return response.Status;
		}
	}
}
