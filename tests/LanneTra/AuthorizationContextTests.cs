/*
 * Checks parsing and formatting of authorization context strings: a type letter, a colon,
 * subsystem and name separated by the first dot, and an optional semicolon with a struct context
 * code. Each malformed input must fail TryParse with a null context and a non-empty error, and
 * make Parse throw ArgumentException.
 */
using System;
using LorreNor.Security.Authorization;
using Xunit;

namespace Tests.LanneTra
{
    public class AuthorizationContextTests
    {
        [Fact]
        public void ParsesAndFormatsAnOperationWithAStructContext()
        {
            // The upper-case "O" parses as Operation and the name keeps its inner dot. Code 42 is
            // written back as "0042" with a lower-case type letter, and GetFullName(false) drops
            // the code.
            var context = AuthorizationContext.Parse("O:Billing.Approve.All;0042");
            Assert.Equal(PermissionType.Operation, context.PermissionType);
            Assert.Equal("Billing", context.Subsystem);
            Assert.Equal("Approve.All", context.Name);
            Assert.Equal(42, context.StructContextCode);
            Assert.Equal("o:Billing.Approve.All;0042", context.ToString());
            Assert.Equal("o:Billing.Approve.All", context.GetFullName(false));
        }

        [Theory]
        [InlineData("")]
        [InlineData("x:Sub.Name")]
        [InlineData("o:Sub")]
        [InlineData("o:.Name")]
        [InlineData("o:Sub.")]
        [InlineData("o:S#b.Name")]
        public void RefusesAMalformedString(string text)
        {
            Assert.False(AuthorizationContext.TryParse(text, out var context, out var error));
            Assert.Null(context);
            Assert.False(string.IsNullOrEmpty(error));
            Assert.Throws<ArgumentException>(() => AuthorizationContext.Parse(text));
        }
    }
}
