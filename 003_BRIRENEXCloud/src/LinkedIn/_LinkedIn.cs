/*
 * Models LinkedIn profile data and group posts as data contracts, and ties them to a LinkedIn
 * client reached through the inherited LinkedIn property. PostCollection creates and deletes group
 * posts on the server and keeps its own list and each post's ItemState in step with those calls.
 * Person receives list-valued profile sections as LinkedinValues wrappers and, in Init, copies
 * them into collections it creates on demand and parents to itself. Group memberships and
 * suggestions are fetched from the server on first read and flagged LoadedFromServer, so later
 * reads reuse the same instances. PersonBase holds the basic identity fields and loads a full
 * Person on demand through More.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;


namespace BRIRENEX.Cloud.LinkedIn
{
    #region GroupPostCollection
    /// <summary>
    /// Collection of group posts whose methods pair each list change with a server request through
    /// the LinkedIn client, and record the outcome in each post's ItemState.
    /// </summary>
    [CollectionDataContract]
    public class PostCollection: LinkedInCursroredCollection<LinkedInPost>
    {
        /// <summary>
        /// Creates the post on the server from the item's group id, title, summary and four
        /// attachment fields, then stores the returned Id on the item. Attachment is read directly,
        /// so it must not be null. The server call comes before any list or state change, so if it
        /// throws, the list and ItemState stay as they were.
        /// </summary>
        public LinkedInPost InsertItem(LinkedInPost item)
        {
            // The position is taken before the server call and only decides whether the item still
            // has to be added to the list.
            var index = IndexOf(item);
            item.Id = this.LinkedIn.CreateGroupPost(item.GroupId, item.Title, item.Summary, item.Attachment.Title, item.Attachment.Description, item.Attachment.ContentUrl, item.Attachment.ImageUrl).Id;
            // An item not yet in the list goes in at position 0, so the newest post comes first.
            // An item already in the list keeps its position and its existing Parent.
            if (index == -1)
            {
                base.Insert(0, item);
                item.Parent = this;
            }
            item.ItemState = ItemState.InsertedInServer;
            return item;
        }

        /// <summary>
        /// Deletes the post on the server at ApiBase + "/posts/" + Id. For example, an Id of "abc"
        /// gives ApiBase/posts/abc. The item is then dropped from the list if it is present. An
        /// item that is not in the list is still deleted on the server and marked DeletedInServer.
        /// </summary>
        public LinkedInPost DeleteItem(LinkedInPost item)
        {
            // The position is looked up before the request. RemoveAt then uses that index after
            // the server call returns.
            var index = IndexOf(item);
            this.LinkedIn.Delete(LinkedIn.ApiBase + "/posts/" + item.Id, "");
            if (index != -1)
            {
                RemoveAt(index);
            }
            item.ItemState = ItemState.DeletedInServer;
            return item;
        }

        /// <summary>
        /// Builds a post on the client only; this method makes no server call. Title and summary
        /// must be non-empty, or ArgumentNullException is thrown before Insert(0) runs. The new
        /// post is marked InsertedInClient and handed back so the caller can fill or send it later.
        /// </summary>
        public LinkedInPost InsertItem(string title, string summary, string contentTitle = "", string contentDescription = "", string contentSubmittedUrl = "", string submittedImageUrl = "")
        {
            if (string.IsNullOrEmpty(title))
                throw new ArgumentNullException("title");
            if (string.IsNullOrEmpty(summary))
                throw new ArgumentNullException("summary");
            var inserted = Insert(0);
            inserted.Title = title;
            inserted.Summary = summary;
            // The attachment fields are all or nothing. If any one of the four is given, then the
            // content title, description and submitted URL must all be non-empty, while the image
            // URL may stay empty. For example, passing only contentSubmittedUrl throws for
            // contentTitle.
            if (!string.IsNullOrEmpty(contentTitle) || !string.IsNullOrEmpty(contentDescription) || !string.IsNullOrEmpty(contentSubmittedUrl) || !string.IsNullOrEmpty(submittedImageUrl))
            {
                if (string.IsNullOrEmpty(contentTitle))
                    throw new ArgumentNullException("contentTitle");
                if (string.IsNullOrEmpty(contentDescription))
                    throw new ArgumentNullException("contentDescription");
                if (string.IsNullOrEmpty(contentSubmittedUrl))
                    throw new ArgumentNullException("contentSubmittedUrl");
                if (string.IsNullOrEmpty(contentDescription))
                    throw new ArgumentNullException("contentDescription");
                // The post returned by Insert(0) must already carry an Attachment object, because
                // its fields are set here without a null check.
                inserted.Attachment.Title = contentTitle;
                inserted.Attachment.Description = contentDescription;
                inserted.Attachment.ContentUrl = contentSubmittedUrl;
                inserted.Attachment.ImageUrl = submittedImageUrl;
            }
            // Parent is set explicitly so the new post refers back to this collection, as
            // InsertItem(item) also does for posts it adds.
            inserted.Parent = this;
            inserted.ItemState = ItemState.InsertedInClient;
            return inserted;
        }

        /// <summary>
        /// Passes the deletion to the post's own Delete method. The returned post is read again
        /// from the same index after Delete has run.
        /// </summary>
        public LinkedInPost DeleteItem(int index)
        {
            this[index].Delete();
            return this[index];
        }
        /// <summary>
        /// Calls Post on every item. It iterates over a ToArray snapshot, so a post's Post call may
        /// add items to or remove them from this collection without breaking the loop.
        /// </summary>
        public void Post()
        {
            foreach (LinkedInPost post in this.ToArray())
            {
                post.Post();
            }
        }
    }
    #endregion

    #region Proficiency
    /// <summary>
    /// Name and level pair mapped from the "name" and "level" JSON fields.
    /// </summary>
    [DataContract]
    public class Proficiency : LinkedinItemBase
    {
        #region Properties
        /// <summary>
        /// String Proficiency level variable
        /// </summary>
        [DataMember(Name = "level")]
        public string Level { get; set; }
        /// <summary>
        /// Proficiency name
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }
        #endregion
    }
    #endregion

    #region Person
    /// <summary>
    /// Linkedin user
    /// </summary>
    [Serializable]
    [DataContract]
    public class Person : PersonBase
    {
        #region Fields
        /// <summary>
        /// Backing fields for the collection properties below. Each stays null until its property
        /// getter or Init creates it. _groupMemberships is shared by both GroupMemberships and
        /// GroupMemberShips.
        /// </summary>
        private GroupBaseCollection _groupSuggestions;
        private PositionCollection _positions;
        private PublicationCollection _publications;
        private PatentCollection _patents;
        private LanguageCollection _languages;
        private SkillCollection _skillCollection;
        private JobBookmarkCollection _jobBookmarks;
        private CertificationCollection _certifications;
        private EducationCollection _educations;
        private CourseCollection _courseCollection;
        private VolunteerExperienceCollection _volunteerExperience;
        private PositionCollection _threeCurrentPositions;
        private PositionCollection _threePastPositions;
        private RecommendationCollection _recommendationsReceived;
        private PersonBaseNormalCollection _following;
        private PersonBaseNormalCollection _suggestions;
        private UrlCollection _memberUrlResources;
        private PersonBaseNormalCollection _relatedProfileViews;
        private HonorAwardCollection _honorsAwards;
        private PhoneCollection _phoneNumbers;
        private BandAccountTypeCollection _boundBandAccountTypes;
        private IMAccountCollection _imAccounts;
        private TwitterAccountCollection _twitterAccounts;
        private TwitterAccount _primaryTwitterAccount;
        private PersonBaseCollection _connections;
        private GroupMembershipCollection _groupMemberships;
        #endregion

        #region Constructors
        /// <summary>
        /// Runs Init, so a Person built with new already has its collections created and parented.
        /// At that point the wrapper properties are still null, so every copy step in Init is
        /// skipped.
        /// </summary>
        public Person()
        {
            Init();
        }
        #endregion

        #region Properties
        [DataMember(Name = "formattedName")]
        public string FormattedName { get; set; }
        [DataMember(Name = "phoneticFirstName")]
        public string PhoneticFirstName { get; set; }
        [DataMember(Name = "phoneticLastName")]
        public string PhoneticLastName { get; set; }
        [DataMember(Name = "formattedPhoneticName")]
        public string FormattedPhoneticName { get; set; }
        [DataMember(Name = "location")]
        public Location Location { get; set; }
        [DataMember(Name = "industry")]
        public string Industry { get; set; }
        /// <summary>
        /// Nullable, so a profile without a distance field keeps null rather than 0.
        /// </summary>
        [DataMember(Name = "distance")]
        public int? Distance { get; set; }
        [DataMember(Name = "relationToViewer")]
        public ProfileRelationToViewer RelationToViewer { get; set; }
        [DataMember(Name = "currentStatus")]
        public string CurrentStatus { get; set; }
        [DataMember(Name = "currentStatusTimestamp")]
        public string CurrentStatusTimeStamp { get; set; }
        [DataMember(Name = "currentShare")]
        public ShareResult CurrentShare { get; set; }
        /// <summary>
        /// Kept as the raw string received, not parsed into a number.
        /// </summary>
        [DataMember(Name = "numConnections")]
        public string NumberOfConnections { get; set; }
        /// <summary>
        /// Nullable: null means the field was absent, not false.
        /// </summary>
        [DataMember(Name = "numConnectionsCapped")]
        public bool? NumberOfConnectionsCapped { get; set; }
        [DataMember(Name = "summary")]
        public string Summary { get; set; }
        [DataMember(Name = "specialties")]
        public string Specialities { get; set; }
        /// <summary>
        /// Wrapper that receives the "positions" JSON object. Init copies its Values into
        /// Positions, which is the collection callers use.
        /// </summary>
        [DataMember(Name = "positions")]
        protected LinkedinValues<PositionCollection> __positions { get; set; }
        /// <summary>
        /// Creates an empty collection on first access. It is not a data member itself; its
        /// contents come only from Init or from callers.
        /// </summary>
        public PositionCollection Positions
        {
            get
            {
                _positions = _positions ?? new PositionCollection();
                return _positions;
            }
        }
        [DataMember(Name = "siteStandardProfileRequest")]
        public StandardProfileRequest SiteStandardProfileRequest { get; set; }
        [DataMember(Name = "publicProfileUrl")]
        public string PublicProfileUrl { get; set; }
        /// <summary>
        /// The first read that finds the collection not yet LoadedFromServer triggers a server
        /// request through ReadGroupMembership with the default Member state. Every later read
        /// returns the same instance without a request. Parent is filled in only when it is still
        /// null.
        /// </summary>
        public GroupMembershipCollection GroupMemberships
        {
            get
            {
                _groupMemberships = _groupMemberships ?? new GroupMembershipCollection();
                // ReadGroupMembership fills and returns the same field instance, so this
                // assignment keeps the reference and only changes its contents and flag.
                _groupMemberships = _groupMemberships.LoadedFromServer ? _groupMemberships : this.ReadGroupMembership();
                _groupMemberships.Parent = _groupMemberships.Parent ?? this;
                return _groupMemberships;
            }
        }
        /// <summary>
        /// Loads suggestions the same way as GroupMemberships: one server request through
        /// ReadGroupSuggestions on the first read, then the cached instance.
        /// </summary>
        public GroupBaseCollection GroupSuggestions
        {
            get
            {
                _groupSuggestions = _groupSuggestions ?? new GroupBaseCollection();
                _groupSuggestions = _groupSuggestions.LoadedFromServer ? _groupSuggestions : ReadGroupSuggestions();
                _groupSuggestions.Parent = _groupSuggestions.Parent ?? this;
                return _groupSuggestions;
            }
        }
        [DataMember(Name = "emailAddress")]
        public string EmailAddress { get; set; }
        [DataMember(Name = "lastModifiedTimestamp")]
        public string LastModifiedTimestamp { get; set; }
        [DataMember(Name = "proposalComments")]
        public string ProposalComments { get; set; }
        [DataMember(Name = "associations")]
        public string Associations { get; set; }
        [DataMember(Name = "interests")]
        public string Interests { get; set; }


        /// <summary>
        /// Wrapper for the "publications" JSON object, copied into Publications by Init. It is
        /// public, while most wrappers here are private.
        /// </summary>
        [DataMember(Name = "publications")]
        public LinkedinValues<PublicationCollection> __publications { get; set; }
        /// <summary>
        /// Created on first access. Init sets its Parent, because this getter does not.
        /// </summary>
        public PublicationCollection Publications
        {
            get
            {
                _publications = _publications ?? new PublicationCollection();
                return _publications;
            }
        }

        /// <summary>
        /// Private wrappers like this one are still filled by the data contract serializer, since a
        /// DataMember attribute includes a member whatever its access level.
        /// </summary>
        [DataMember(Name = "patents")]
        private LinkedinValues<PatentCollection> __patents { get; set; }
        /// <summary>
        /// Same pattern as the collections that follow: created on first access, and given this
        /// person as Parent only when no Parent is set yet.
        /// </summary>
        public PatentCollection Patents
        {
            get
            {
                _patents = _patents ?? new PatentCollection();
                _patents.Parent = _patents.Parent ?? this;
                return _patents;
            }
        }

        [DataMember(Name = "languages")]
        private LinkedinValues<LanguageCollection> __languages { get; set; }
        public LanguageCollection Languages
        {
            get
            {
                _languages = _languages ?? new LanguageCollection();
                _languages.Parent = _languages.Parent ?? this;
                return _languages;
            }
        }

        [DataMember(Name = "skills")]
        private LinkedinValues<SkillCollection> __skills { get; set; }
        public SkillCollection Skills
        {
            get
            {
                _skillCollection = _skillCollection ?? new SkillCollection();
                _skillCollection.Parent = _skillCollection.Parent ?? this;
                return _skillCollection;
            }
        }

        /// <summary>
        /// Wrapper for "jobBookmarks", copied into JobBookmarks by Init.
        /// </summary>
        [DataMember(Name = "jobBookmarks")]
        private LinkedinValues<JobBookmarkCollection> __jobBookmarks { get; set; }

        /// <summary>
        /// Wrapper for "certifications", copied into Certifications by Init.
        /// </summary>
        [DataMember(Name = "certifications")]
        private LinkedinValues<CertificationCollection> __certifications { get; set; }

        public JobBookmarkCollection JobBookmarks
        {
            get
            {
                _jobBookmarks = _jobBookmarks ?? new JobBookmarkCollection();
                _jobBookmarks.Parent = _jobBookmarks.Parent ?? this;
                return _jobBookmarks;
            }
        }

        public CertificationCollection Certifications
        {
            get
            {
                _certifications = _certifications ?? new CertificationCollection();
                _certifications.Parent = _certifications.Parent ?? this;
                return _certifications;
            }
        }

        /// <summary>
        /// Wrapper for "educations", copied into Educations by Init.
        /// </summary>
        [DataMember(Name = "educations")]
        private LinkedinValues<EducationCollection> __educations { get; set; }
        public EducationCollection Educations
        {
            get
            {
                _educations = _educations ?? new EducationCollection();
                _educations.Parent = _educations.Parent ?? this;
                return _educations;
            }
        }

        /// <summary>
        /// Wrapper for "courses", copied into Courses by Init.
        /// </summary>
        [DataMember(Name = "courses")]
        private LinkedinValues<CourseCollection> __courses { get; set; }
        public CourseCollection Courses
        {
            get
            {
                _courseCollection = _courseCollection ?? new CourseCollection();
                _courseCollection.Parent = _courseCollection.Parent ?? this;
                return _courseCollection;
            }
        }

        /// <summary>
        /// Wrapper for the "volunteer" JSON object, copied into VolunteersExperience by Init.
        /// </summary>
        [DataMember(Name = "volunteer")]
        private LinkedinValues<VolunteerExperienceCollection> __volunteer { get; set; }

        public VolunteerExperienceCollection VolunteersExperience
        {
            get
            {
                _volunteerExperience = _volunteerExperience ?? new VolunteerExperienceCollection();
                _volunteerExperience.Parent = _volunteerExperience.Parent ?? this;
                return _volunteerExperience;
            }
        }

        /// <summary>
        /// Uses the same PositionCollection type as Positions but its own field, so the two lists
        /// never share items or instances.
        /// </summary>
        [DataMember(Name = "threeCurrentPositions")]
        private LinkedinValues<PositionCollection> __threeCurrentPositions { get; set; }

        public PositionCollection ThreeCurrentPositions
        {
            get
            {
                _threeCurrentPositions = _threeCurrentPositions ?? new PositionCollection();
                _threeCurrentPositions.Parent = _threeCurrentPositions.Parent ?? this;
                return _threeCurrentPositions;
            }
        }

        /// <summary>
        /// Wrapper for "threePastPositions", kept separate from both Positions and
        /// ThreeCurrentPositions.
        /// </summary>
        [DataMember(Name = "threePastPositions")]
        private LinkedinValues<PositionCollection> __threePastPositions { get; set; }
        public PositionCollection ThreePastPositions
        {
            get
            {
                _threePastPositions = _threePastPositions ?? new PositionCollection();
                _threePastPositions.Parent = _threePastPositions.Parent ?? this;
                return _threePastPositions;
            }
        }
        /// <summary>
        /// Nullable, so a missing count stays null instead of 0.
        /// </summary>
        [DataMember(Name = "numRecommenders")]
        public long? NumberOfRecommenders { get; set; }

        /// <summary>
        /// Wrapper for "recommendationsReceived", copied into RecommendationsReceived by Init.
        /// </summary>
        [DataMember(Name = "recommendationsReceived")]
        private LinkedinValues<RecommendationCollection> __recommendationsReceived { get; set; }
        public RecommendationCollection RecommendationsReceived
        {
            get
            {
                _recommendationsReceived = _recommendationsReceived ?? new RecommendationCollection();
                _recommendationsReceived.Parent = _recommendationsReceived.Parent ?? this;
                return _recommendationsReceived;
            }
        }

        [DataMember(Name = "mfeedRssUrl")]
        public string MFeedRssUrl { get; set; }

        /// <summary>
        /// Wrapper for "following", copied into Following by Init.
        /// </summary>
        [DataMember(Name = "following")]
        private LinkedinValues<PersonBaseNormalCollection> __following { get; set; }
        public PersonBaseNormalCollection Following
        {
            get
            {
                _following = _following ?? new PersonBaseNormalCollection();
                _following.Parent = _following.Parent ?? this;
                return _following;
            }
        }

        /// <summary>
        /// Wrapper for "suggestions", copied into the Suggestions person list by Init. This is
        /// separate from GroupSuggestions.
        /// </summary>
        [DataMember(Name = "suggestions")]
        private LinkedinValues<PersonBaseNormalCollection> __suggestions { get; set; }
        public PersonBaseNormalCollection Suggestions
        {
            get
            {
                _suggestions = _suggestions ?? new PersonBaseNormalCollection();
                _suggestions.Parent = _suggestions.Parent ?? this;
                return _suggestions;
            }
        }

        /// <summary>
        /// Kept as the raw string received; no date parsing happens here.
        /// </summary>
        [DataMember(Name = "dateOfBirth")]
        public string DateOfBirth { get; set; }

        /// <summary>
        /// Wrapper for "memberUrlResources", copied into MemberUrlResources by Init.
        /// </summary>
        [DataMember(Name = "memberUrlResources")]
        private LinkedinValues<UrlCollection> __memberUrlResources { get; set; }
        public UrlCollection MemberUrlResources
        {
            get
            {
                _memberUrlResources = _memberUrlResources ?? new UrlCollection();
                _memberUrlResources.Parent = _memberUrlResources.Parent ?? this;
                return _memberUrlResources;
            }
        }

        /// <summary>
        /// Wrapper for "relatedProfileViews", exposed through RelatedPersonViews.
        /// </summary>
        [DataMember(Name = "relatedProfileViews")]
        private LinkedinValues<PersonBaseNormalCollection> __relatedProfileViews { get; set; }
        public PersonBaseNormalCollection RelatedPersonViews
        {
            get
            {
                _relatedProfileViews = _relatedProfileViews ?? new PersonBaseNormalCollection();
                _relatedProfileViews.Parent = _relatedProfileViews.Parent ?? this;
                return _relatedProfileViews;
            }
        }

        /// <summary>
        /// Wrapper for "honorsAwards", copied into HonorsAwards by Init.
        /// </summary>
        [DataMember(Name = "honorsAwards")]
        private LinkedinValues<HonorAwardCollection> __honorsAwards { get; set; }
        public HonorAwardCollection HonorsAwards
        {
            get
            {
                _honorsAwards = _honorsAwards ?? new HonorAwardCollection();
                _honorsAwards.Parent = _honorsAwards.Parent ?? this;
                return _honorsAwards;
            }
        }

        /// <summary>
        /// Wrapper for "phoneNumbers", copied into PhoneNumbers by Init.
        /// </summary>
        [DataMember(Name = "phoneNumbers")]
        private LinkedinValues<PhoneCollection> __phoneNumbers { get; set; }
        public PhoneCollection PhoneNumbers
        {
            get
            {
                _phoneNumbers = _phoneNumbers ?? new PhoneCollection();
                _phoneNumbers.Parent = _phoneNumbers.Parent ?? this;
                return _phoneNumbers;
            }
        }
        /// <summary>
        /// The "boundAccountTypes" JSON object maps to a BandAccountTypeCollection, exposed as
        /// BoundBandAccountTypes.
        /// </summary>
        [DataMember(Name = "boundAccountTypes")]
        private LinkedinValues<BandAccountTypeCollection> __boundAccountTypes { get; set; }
        public BandAccountTypeCollection BoundBandAccountTypes
        {
            get
            {
                _boundBandAccountTypes = _boundBandAccountTypes ?? new BandAccountTypeCollection();
                _boundBandAccountTypes.Parent = _boundBandAccountTypes.Parent ?? this;
                return _boundBandAccountTypes;
            }
        }

        /// <summary>
        /// Wrapper for "imAccounts", copied into ImAccounts by Init.
        /// </summary>
        [DataMember(Name = "imAccounts")]
        private LinkedinValues<IMAccountCollection> __imAccounts { get; set; }
        public IMAccountCollection ImAccounts
        {
            get
            {
                _imAccounts = _imAccounts ?? new IMAccountCollection();
                _imAccounts.Parent = _imAccounts.Parent ?? this;
                return _imAccounts;
            }
        }

        [DataMember(Name = "mainAddress")]
        public string MainAddress { get; set; }

        /// <summary>
        /// Wrapper for "twitterAccounts", copied into TwitterAccounts by Init.
        /// </summary>
        [DataMember(Name = "twitterAccounts")]
        private LinkedinValues<TwitterAccountCollection> __twitterAccounts { get; set; }
        public TwitterAccountCollection TwitterAccounts
        {
            get
            {
                _twitterAccounts = _twitterAccounts ?? new TwitterAccountCollection();
                _twitterAccounts.Parent = _twitterAccounts.Parent ?? this;
                return _twitterAccounts;
            }
        }

        /// <summary>
        /// Unlike the collections, this property is the data member itself. Its getter never
        /// returns null: reading it on a person without an account creates and keeps an empty
        /// TwitterAccount.
        /// </summary>
        [DataMember(Name = "primaryTwitterAccount")]
        public TwitterAccount PrimaryTwitterAccount
        {
            get
            {
                _primaryTwitterAccount = _primaryTwitterAccount ?? new TwitterAccount();
                _primaryTwitterAccount.Parent = _primaryTwitterAccount.Parent ?? this;
                return _primaryTwitterAccount;
            }
            // Stores the value as given. A null value is replaced by a new empty account on the
            // next read, and a missing Parent is filled in then.
            set { _primaryTwitterAccount = value; }
        }

        /// <summary>
        /// Wrapper for "connections", copied into Connections by Init.
        /// </summary>
        [DataMember(Name = "connections")]
        private LinkedinValues<PersonBaseCollection> __connections { get; set; }
        public PersonBaseCollection Connections
        {
            get
            {
                _connections = _connections ?? new PersonBaseCollection();
                _connections.Parent = _connections.Parent ?? this;
                return _connections;
            }
        }

        /// <summary>
        /// Wrapper for "groupMemberships". When present, Init marks the shared collection as loaded
        /// so that no server request is made.
        /// </summary>
        [DataMember(Name = "groupMemberships")]
        private LinkedinValues<GroupMembershipCollection> __groupMemberships { get; set; }
        /// <summary>
        /// Reads the same field as GroupMemberships, but sets Parent before the possible reload.
        /// Because ReadGroupMembership fills the existing instance, that Parent is kept.
        /// </summary>
        public GroupMembershipCollection GroupMemberShips
        {
            get
            {
                _groupMemberships = _groupMemberships ?? new GroupMembershipCollection();
                _groupMemberships.Parent = _groupMemberships.Parent ?? this;
                _groupMemberships = _groupMemberships.LoadedFromServer ? _groupMemberships : this.ReadGroupMembership();
                return _groupMemberships;
            }
        }
        /// <summary>
        /// Fetches suggestions for this person's Id and appends them to the existing collection
        /// without clearing it, so each call adds the full result again. It then sets
        /// LoadedFromServer so that the GroupSuggestions getter stops calling it. It returns the
        /// same instance and also serves as the collection's CurrentPalette delegate.
        /// </summary>
        public GroupBaseCollection ReadGroupSuggestions()
        {
            _groupSuggestions = _groupSuggestions ?? new GroupBaseCollection();
            var groups = this.LinkedIn.GetGroupSuggestions(Id);
            _groupSuggestions.AddRange(from ret in groups select ret);

            _groupSuggestions.LoadedFromServer = true;
            return _groupSuggestions;
        }
        /// <summary>
        /// Fetches groups by membership state, Member by default, for this person's Id. The results
        /// are appended to the shared _groupMemberships instance, which is then flagged as loaded
        /// and returned.
        /// </summary>
        public GroupMembershipCollection ReadGroupMembership(GroupMembershipState membershipState = GroupMembershipState.Member)
        {
            _groupMemberships = _groupMemberships ?? new GroupMembershipCollection();
            var memberships = this.LinkedIn.MembershipOfGroups(Id, membershipState);
            _groupMemberships.AddRange(from ret in memberships select ret);
            _groupMemberships.LoadedFromServer = true;
            return _groupMemberships;
        }

        /// <summary>
        /// Plain property with no data member and no setup in Init. It stays null until a caller
        /// sets it.
        /// </summary>
        public JobCollection Jobs { get; set; }

        /// <summary>
        /// Runs the base setup first, then creates both group collections. For each wrapper whose
        /// Values is non-null, it clears the target collection and copies the values in, so running
        /// Init again replaces contents instead of duplicating them. A null wrapper or null Values
        /// leaves the target as it is. Finally it parents each collection and wires the
        /// CurrentPalette delegates.
        /// </summary>
        protected sealed override void Init()
        {
            base.Init();
            // Both group fields must exist before the groupMemberships block below sets
            // LoadedFromServer on the field directly.
            this._groupMemberships = _groupMemberships ?? new GroupMembershipCollection();
            _groupSuggestions = _groupSuggestions ?? new GroupBaseCollection();
            // Positions is filled here like the other collections, but it is not among the
            // collections parented at the end of Init.
            if (__positions != null && __positions.Values != null)
            {
                Positions.Clear();
                Positions.AddRange(__positions.Values);
            }
            if (__patents != null && __patents.Values != null)
            {
                Patents.Clear();
                Patents.AddRange(__patents.Values);
            }
            if (__publications != null && __publications.Values != null)
            {
                Publications.Clear();
                Publications.AddRange(__publications.Values);
            }
            if (__skills != null && __skills.Values != null)
            {
                this.Skills.Clear();
                this.Skills.AddRange(__skills.Values);
            }

            if (__languages != null && __languages.Values != null)
            {
                Languages.Clear();
                Languages.AddRange(__languages.Values);
            }

            if (__certifications != null && __certifications.Values != null)
            {
                Certifications.Clear();
                Certifications.AddRange(__certifications.Values);
            }

            if (__educations != null && __educations.Values != null)
            {
                Educations.Clear();
                Educations.AddRange(__educations.Values);
            }
            if (__courses != null && __courses.Values != null)
            {
                Courses.Clear();
                Courses.AddRange(__courses.Values);
            }
            if (__volunteer != null && __volunteer.Values != null)
            {
                VolunteersExperience.Clear();
                VolunteersExperience.AddRange(__volunteer.Values);
            }
            if (__threeCurrentPositions != null && __threeCurrentPositions.Values != null)
            {
                ThreeCurrentPositions.Clear();
                ThreeCurrentPositions.AddRange(__threeCurrentPositions.Values);
            }
            if (__threePastPositions != null && __threePastPositions.Values != null)
            {
                ThreePastPositions.Clear();
                ThreePastPositions.AddRange(__threePastPositions.Values);
            }
            if (__recommendationsReceived != null && __recommendationsReceived.Values != null)
            {
                RecommendationsReceived.Clear();
                RecommendationsReceived.AddRange(__recommendationsReceived.Values);
            }
            if (__following != null && __following.Values != null)
            {
                Following.Clear();
                Following.AddRange(__following.Values);
            }
            if (__suggestions != null && __suggestions.Values != null)
            {
                Suggestions.Clear();
                Suggestions.AddRange(__suggestions.Values);
            }
            if (__memberUrlResources != null && __memberUrlResources.Values != null)
            {
                MemberUrlResources.Clear();
                MemberUrlResources.AddRange(__memberUrlResources.Values);
            }
            if (__relatedProfileViews != null && __relatedProfileViews.Values != null)
            {
                RelatedPersonViews.Clear();
                RelatedPersonViews.AddRange(__relatedProfileViews.Values);
            }
            if (__honorsAwards != null && __honorsAwards.Values != null)
            {
                HonorsAwards.Clear();
                HonorsAwards.AddRange(__honorsAwards.Values);
            }
            if (__phoneNumbers != null && __phoneNumbers.Values != null)
            {
                PhoneNumbers.Clear();
                PhoneNumbers.AddRange(__phoneNumbers.Values);
            }
            if (__boundAccountTypes != null && __boundAccountTypes.Values != null)
            {
                BoundBandAccountTypes.Clear();
                BoundBandAccountTypes.AddRange(__boundAccountTypes.Values);
            }
            if (__imAccounts != null && __imAccounts.Values != null)
            {
                ImAccounts.Clear();
                ImAccounts.AddRange(__imAccounts.Values);
            }
            if (__twitterAccounts != null && __twitterAccounts.Values != null)
            {
                TwitterAccounts.Clear();
                TwitterAccounts.AddRange(__twitterAccounts.Values);
            }
            if (__jobBookmarks != null && __jobBookmarks.Values != null)
            {
                JobBookmarks.Clear();
                JobBookmarks.AddRange(__jobBookmarks.Values);
            }
            // LoadedFromServer is set before the GroupMemberShips getter is touched. Otherwise
            // that getter would issue a server request, and its results would then be cleared away
            // by the copy below.
            if (__groupMemberships != null && __groupMemberships.Values != null)
            {
                _groupMemberships.LoadedFromServer = true;
                GroupMemberShips.Clear();
                GroupMemberShips.AddRange(__groupMemberships.Values);
            }
            // Connections is filled from its wrapper by the same clear-then-copy step as the other
            // collections.
            if (__connections != null && __connections.Values != null)
            {
                Connections.Clear();
                Connections.AddRange(__connections.Values);
            }
            if (__connections != null && __connections.Values != null)
            {
                Connections.Clear();
                Connections.AddRange(__connections.Values);
            }
            // These assignments overwrite any existing Parent, unlike the getters, which only fill
            // a missing one. Touching each property also creates any collection that is still
            // null.
            PrimaryTwitterAccount.Parent = this;
            this.Publications.Parent = this;
            Patents.Parent = this;
            Languages.Parent = this;
            this.Skills.Parent = this;
            this.Certifications.Parent = this;
            Educations.Parent = this;
            Courses.Parent = this;
            VolunteersExperience.Parent = this;
            ThreeCurrentPositions.Parent = this;
            ThreePastPositions.Parent = this;
            RecommendationsReceived.Parent = this;
            Following.Parent = this;
            Suggestions.Parent = this;
            MemberUrlResources.Parent = this;
            HonorsAwards.Parent = this;
            PhoneNumbers.Parent = this;
            Connections.Parent = this;
            BoundBandAccountTypes.Parent = this;
            ImAccounts.Parent = this;
            TwitterAccounts.Parent = this;
            // The group collections are reached through their fields, not their properties. Going
            // through the properties here would trigger server loads while the object is still
            // being set up.
            _groupMemberships.Parent = this;
            _groupSuggestions.Parent = this;
            // A MoreDelegate takes no arguments. ReadGroupMembership has an optional parameter and
            // cannot be bound as a method group, so a parameterless wrapper is used here.
            // ReadGroupSuggestions takes no parameters and binds directly.
            this._groupMemberships.CurrentPalette = new MoreDelegate(this.ReadGroupMembershipInMoreThread);
            _groupSuggestions.CurrentPalette = new MoreDelegate(this.ReadGroupSuggestions);
        }
        /// <summary>
        /// Parameterless adapter that fixes the membership state to Member, so the collection's
        /// CurrentPalette delegate can call ReadGroupMembership.
        /// </summary>
        private object ReadGroupMembershipInMoreThread()
        {
            return this.ReadGroupMembership(GroupMembershipState.Member);
        }

        #endregion
    }
    #endregion
    #region PersonBase
    /// <summary>
    /// Basic identity fields of a member, plus a lazily loaded full profile reached through More.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PersonBase : LinkedinItemBase
    {
        #region Properties

        /// <summary>
        /// This Id is what the server calls for suggestions, memberships and the full profile look
        /// up.
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets user's first name.
        /// </summary>
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }
        /// <summary>
        /// Gets or sets user's last name.
        /// </summary>
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }
        /// <summary>
        /// Gets or sets user's headline.
        /// </summary>
        [DataMember(Name = "headline")]
        public string Headline { get; set; }
        /// <summary>
        /// Gets or sets user's maiden name.
        /// </summary>
        [DataMember(Name = "maidenName")]
        public string MaidenName { get; set; }
        /// <summary>
        /// Gets or sets user's picture url.
        /// </summary>
        [DataMember(Name = "pictureUrl")]
        public string PictureUrl { get; set; }


        /// <summary>
        /// Cache for the full profile loaded by More. It is protected, so derived types share it.
        /// </summary>
        protected Person _more;
        /// <summary>
        /// The first read calls GetProfileById with this Id and true, then caches the result. Later
        /// reads return the cached Person. If the call returns null, nothing is cached and the next
        /// read calls the server again.
        /// </summary>
        public Person More
        {
            get
            {
                _more = _more ?? this.LinkedIn.GetProfileById(Id, true);
                return _more;
            }
        }
        #endregion
    }
    /// <summary>
    /// Collection type used for Person.Connections, marked as a data contract collection so its
    /// items serialize as a plain list.
    /// </summary>
    [CollectionDataContract]
    public class PersonBaseCollection : LinkedinCollectionBase<PersonBase>
    { }

    #endregion


}
