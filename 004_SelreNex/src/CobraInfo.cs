/*
 * Serves IcobraInfo from three references that SetAllGroups, SetCurrentUser and SetUserGroups
 * store as given, so these must be called before reading. A lazy sequence passed in is
 * re-evaluated on each enumeration. Version details come live from CobraMain on every access.
 */
using Cobra.Common;
using Cobra.Common.DocumentManagement;
using Cobra.Common.Types;
using Cobra.Common.UserManagement;
using System.Collections.Generic;
using System.Linq;

internal class CobraInfo : IcobraInfo
{
    private IEnumerable<IPrincipalGroup> _allGroups;
    private IPrincipal _currentUser;
    private IEnumerable<IPrincipalGroup> _userGroups;

    public IEnumerable<IPrincipal> AllGroups => _allGroups;

    public IPrincipal CurrentUser => _currentUser;

    /// <summary>
    /// Enumerable.Cast throws ArgumentNullException if read before SetUserGroups, whereas AllGroups
    /// simply returns null.
    /// </summary>
    public IEnumerable<IPrincipal> GroupsOfUser => _userGroups.Cast<IPrincipal>();
    
    public CobraApplicationType cobraVersion => CobraMain.ApplicationType;

    public string cobraVersionNumber => CobraMain.Version;

    public void SetAllGroups(IEnumerable<IPrincipalGroup> allGroups)
    {
        _allGroups = allGroups;
    }

    public void SetCurrentUser(IPrincipal currentUser)
    {
        _currentUser = currentUser;
    }

    public void SetUserGroups(IEnumerable<IPrincipalGroup> userGroups)
    {
        _userGroups = userGroups;
    }
}
