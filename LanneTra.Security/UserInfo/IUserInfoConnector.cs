/*
 * Resolves a user id to another string, searches UserInfo records by query, and lists string
 * matches for a property name and value.
 */
using System.Collections.Generic;

namespace LanneTra.Security.UserInfo;

public interface IUserInfoConnector
{
    string ResolveUserId(string userId);

    IList<UserInfo> FindUsers(UserInfoQuery query);

    IList<string> FindMatches(string propertyName, string value);
}
