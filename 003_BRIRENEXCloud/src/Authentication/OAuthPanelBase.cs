using System.ComponentModel;

namespace BRIRENEX.Cloud.Authentication
{
    /// <summary>
    /// Base of the login panels. The designer-placed panel is the primary one and holds the
    /// settings; each sign-in asks it for a child panel bound to the OAuth object.
    /// </summary>
    public abstract class OAuthPanelBase : Component, IOAuthPanel
    {
        private readonly OAuth _oAuth;

        protected OAuthPanelBase()
        {
        }

        protected OAuthPanelBase(OAuthPanelBase parent, OAuth oAuth)
        {
            _oAuth = oAuth;
        }

        public bool IsPrimaryPanel { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        public string Left { get; set; }
        public string Top { get; set; }
        public string FormText { get; set; }

        public string CallBackUrl
        {
            get { return _oAuth == null ? null : _oAuth.CallBackUrl; }
        }

        public OAuth OAuth
        {
            get { return _oAuth; }
        }

        public virtual bool AsyncPanel
        {
            get { return false; }
        }

        public object BaseObject
        {
            get { return this; }
        }

        public bool Opening
        {
            get { return _oAuth != null && _oAuth.Opening; }
        }

        public abstract void RequestForPanel(string url, OAuth oAuth);
    }
}
