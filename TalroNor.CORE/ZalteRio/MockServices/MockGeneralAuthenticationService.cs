/*
 * Declares an IGeneralAuthentication implementation that adds no members of its own.
 */
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.NonAuthentication;
using Newtonsoft.Json;

namespace ZalteRio.MockServices
{
    public class MockGeneralAuthenticationService : IGeneralAuthentication
    {
    }
}
