/*
 * Checks UserInfoConnector against a directory built from users.json and reached through its
 * BaseAddress: id resolution, search by property and match lookup, then failover when the first
 * address in the list is unreachable. Each test disposes the directory when it ends.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LanneTra.Security.UserInfo;
using Stubs.UserDirectory;
using Xunit;

namespace Tests.LanneTra
{
    public class UserInfoConnectorTests
    {
        [Fact]
        public void TheConnectorGetsItsAnswersFromTheDirectory()
        {
            using (var directory = new UserDirectoryStandIn(LanneTraTestData.Read("users.json")))
            {
                var connector = new UserInfoConnector(new UserInfoConnectorConfiguration { AddressList = directory.BaseAddress, Timeout = TimeSpan.FromSeconds(10) });

                // A known id resolves to the exact multi-line string expected; FindUsers with one
                // IfnsProperty condition must then match exactly one user, whose Fio and Disabled
                // fields are checked.
                Assert.Equal("S-1-5-21-100-200-300-1002\nC-1002", connector.ResolveUserId("S-1-5-21-100-200-300-1002"));
                var found = connector.FindUsers(new UserInfoQuery
                {
                    Conditions = new List<PropertyCondition> { new PropertyCondition { PropertyName = UserInfoProperties.IfnsProperty, Value = "7701" } },
                });
                var user = Assert.Single(found);
                Assert.Equal("Иванов Иван Иванович", user.Fio);
                Assert.Equal(false, user.Disabled);
                Assert.Equal(new[] { "S-1-5-21-100-200-300-1002\nC-1002" }, connector.FindMatches(UserInfoProperties.AccountNameProperty, "PETROV"));
                // An unknown user is not in the directory.
                Assert.Throws<WebException>(() => connector.ResolveUserId("S-1-5-21-9"));
            }
        }

        [Fact]
        public void AnUnreachableAddressFailsOverToTheNextOne()
        {
            using (var directory = new UserDirectoryStandIn(LanneTraTestData.Read("users.json")))
            {
                // Binding to port 0 takes a free loopback port, and stopping the listener right
                // away leaves that port closed, so the first address refuses connections.
                var closed = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                int deadPort = ((IPEndPoint)closed.LocalEndpoint).Port;
                closed.Stop();
                // AddressList is separated by semicolons; the dead address comes first, so every
                // answer has to come from the second one.
                var connector = new UserInfoConnector(new UserInfoConnectorConfiguration
                {
                    AddressList = $"http://{IPAddress.Loopback}:{deadPort}/;{directory.BaseAddress}",
                    Timeout = TimeSpan.FromSeconds(5),
                });
                // Three calls check that failover holds on repeated calls, not only on the first.
                for (int i = 0; i < 3; i++)
                    Assert.Equal("S-1-5-21-100-200-300-1001\nC-1001", connector.ResolveUserId("ivanov"));
            }
        }
    }
}
