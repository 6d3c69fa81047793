/*
 * Declares an implementation of IGeneralAuthentication that has no members.
 */
using ZalteRio.Base;
using ZalteRio.Commons;
using ZalteRio.Interfaces;

namespace ZalteRio.Services
{
    public class GeneralAuthenticationService : IGeneralAuthentication
    { 
    }
}
