/*
 * Declares a service that returns EnvironmentInfo through GetInfo.
 */
using System.Diagnostics.Contracts;
using LorreNor.Utils;

namespace LorreNor.CompositeEnvironment
{
    internal interface IEnvironmentInfoService
    {
        EnvironmentInfo GetInfo();
    }
}
