/*
 * Exercises the LinkedIn client end to end and checks what later reads return after each write.
 * Each test gets a client in one of two ways: signing in through Ui.WithLoginPanel inside Ui.Run,
 * or the SignedIn helper, which opens a client with a token from SignIn.IssueToken for a distinct
 * account name. The tests then cover profiles, shares, paged updates, searches, jobs, group
 * memberships, posts and comments. Paging tests set DefaultPageCount before the first list call,
 * because later Next, More and Prior calls are traced against that page size. The class joins the
 * "StandIns" xUnit collection, so it never runs in parallel with other classes in that collection.
 */
using System.Linq;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.LinkedIn;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    [Collection("StandIns")]
    public class LinkedInTests
    {
        /// <summary>
        /// Skips the interactive login by handing SetTokens the issued token in the
        /// "access_token=..." form it parses. Open must come after SetTokens;
        /// ServiceErrorsRaiseOAuthException shows that Open is where a token the service did not
        /// issue is rejected.
        /// </summary>
        private static LinkedIn SignedIn(string account)
        {
            var linkedIn = new LinkedIn();
            linkedIn.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            linkedIn.Open();
            return linkedIn;
        }

        /// <summary>
        /// Projects people to first names so that Assert.Equal compares them as sequences, which
        /// checks both order and count.
        /// </summary>
        private static string[] Names(System.Collections.Generic.IEnumerable<PersonBase> people)
        {
            return people.Select(p => p.FirstName).ToArray();
        }

        [Fact]
        public void SignInAndLoadCurrentUser()
        {
            Ui.Run(() =>
            {
                var linkedIn = new LinkedIn();
                // Registers the panel that answers the sign-in with the key "li-panel"; nothing
                // happens until Active is set below.
                Ui.WithLoginPanel(linkedIn, linkedIn.Authenticator, "li-panel");
                // Setting Active starts the sign-in and loads UserProfile, so the assertions that
                // follow depend on this order.
                linkedIn.Active = true;
                Assert.True(linkedIn.Authenticator.SignedIn);
                // The key given to the panel comes back as the first name, tying the loaded
                // profile to the account that signed in.
                Assert.Equal("li-panel", linkedIn.UserProfile.FirstName);
                Assert.Equal(linkedIn.UserProfile.Id, linkedIn.GetAccountInfo().Id);
            });
        }

        [Fact]
        public void ReadProfileByIdAndUrl()
        {
            var linkedIn = SignedIn("li-profile");
            // Round trip: the signed-in member's public profile URL resolves back to the same Id.
            Assert.Equal(linkedIn.UserProfile.Id, linkedIn.GetProfileByUrl(linkedIn.UserProfile.PublicProfileUrl).Id);
            PersonBase ada = linkedIn.SearchForPeople(firstName: "Ada").People[0];
            // Search results carry positions under More, while educations are read from the full
            // profile fetched by Id on the next line.
            Assert.Equal("Analyst", ada.More.Positions[0].Title);
            Assert.Equal("London University", linkedIn.GetProfileById(ada.Id).Educations[0].SchoolName);
        }

        [Fact]
        public void ShareAndPostStatus()
        {
            var linkedIn = SignedIn("li-share");
            ShareResponse shared = linkedIn.Share("Look", "Docs", "http://docs.example", description: "The docs");
            linkedIn.PostActivity("Read the docs");
            // The status posted after the share does not replace CurrentShare, which still holds
            // the share's comment, title and description.
            var share = linkedIn.GetAccountInfo().CurrentShare;
            Assert.Equal(new[] { "Look", "Docs", "The docs" }, new[] { share.Comment, share.Content.Title, share.Content.Description });
            // The self scope lists only the member's own updates, newest first: the later status
            // is the APPS update at index 0 and the share is the SHAR update at index 1, matched
            // to the share by UpdateKey.
            UpdateContentCollection mine = linkedIn.GetUpdateList(scope: "self");
            Assert.Equal(new[] { "APPS", "SHAR" }, mine.Select(u => u.UpdateType));
            Assert.Equal("Read the docs", mine[0].UpdateContents.APerson.CurrentStatus);
            Assert.Equal(shared.UpdateKey, mine[1].UpdateKey);
        }

        [Fact]
        public void ReadNetworkUpdatesPageByPage()
        {
            var linkedIn = SignedIn("li-updates");
            // With two per page, this account's five updates form pages of two, two and one.
            linkedIn.DefaultPageCount = 2;
            UpdateContentCollection updates = linkedIn.GetUpdateList();
            System.Func<string[]> names = () => updates.Select(u => u.UpdateContents.APerson.FirstName).ToArray();
            Assert.Equal(new[] { "Barbara", "Edsger" }, names());
            // Next replaces the collection's contents with items three and four and returns true
            // because a fifth item remains.
            Assert.True(updates.Next());
            Assert.Equal(new[] { "Grace", "Alan" }, names());
            // More appends the following page instead of replacing, leaving three items, and
            // returns false because that page was the last.
            Assert.False(updates.More());
            Assert.Equal(new[] { "Grace", "Alan", "Ada" }, names());
            // Prior after More goes back to items three and four, dropping the appended item
            // rather than returning to the first page.
            updates.Prior();
            Assert.Equal(new[] { "Grace", "Alan" }, names());
            // A reply without values is an empty list.
            Assert.Empty(linkedIn.GetUpdateList(updateType: NetworkUpdateType.Recommendations));
        }

        [Fact]
        public void ListConnections()
        {
            // "~" names the signed-in member; with arguments 1 and 2 the page holds two
            // connections while Total still reports all five.
            PersonCollection connections = SignedIn("li-connections").GetConnections("~", 1, 2, null, null);
            Assert.Equal(new[] { "Alan", "Grace" }, Names(connections));
            Assert.Equal(5u, connections.Total);
        }

        [Fact]
        public void SearchPeopleAndCompanies()
        {
            var linkedIn = SignedIn("li-search");
            Assert.Equal(new[] { "Grace" }, Names(linkedIn.SearchForPeople(schoolName: "Yale").People));
            linkedIn.DefaultPageCount = 2;
            // Six people match the keyword, and the signed-in member comes first. More appends
            // items three and four, Next moves to items five and six and returns false as the last
            // page, and Prior steps back to items three and four.
            PeopleSearchResult people = linkedIn.SearchForPeople("University", count: 2);
            Assert.Equal(new[] { "li-search", "Ada" }, Names(people.People));
            people.More();
            Assert.Equal(new[] { "li-search", "Ada", "Alan", "Grace" }, Names(people.People));
            Assert.False(people.Next());
            Assert.Equal(new[] { "Edsger", "Barbara" }, Names(people.People));
            people.Prior();
            Assert.Equal(new[] { "Alan", "Grace" }, Names(people.People));

            // An empty keyword matches every company: with two per page the first page has two,
            // and Next reaches a last page of one and returns false.
            CompanySearchResult companies = linkedIn.SearchForCompany("", count: 2);
            Assert.Equal(new[] { "Contoso", "Fabrikam" }, companies.Companies.Select(c => c.Name));
            Assert.Equal(new[] { "Storage", "Sync" }, companies.Companies[0].More.Specialties);
            Assert.False(companies.Next());
            Assert.Equal("Northwind", companies.Companies.Single().Name);
            // Looks up the company now on the page, the one left after Next, not the first company
            // found.
            Assert.Equal("Retail", linkedIn.GetCompanyById(companies.Companies[0].Id).Industry);
        }

        [Fact]
        public void SearchBookmarkAndPostJobs()
        {
            var linkedIn = SignedIn("li-jobs");
            Assert.Equal("Cloud Engineer", linkedIn.SearchForJobs("cloud").Jobs.Single().Position.Title);
            Assert.Equal("Contoso", linkedIn.GetJobBookmarks().Single().Job.Company.Name);
            // The posted job is found by a company-name search right after, so posting takes
            // effect immediately.
            linkedIn.PostAJob(new PostAJobRequest { Company = new CompanyBase { Name = "Northwind" }, Position = new PositionBase { Title = "Tester" }, Description = "Tests it all" });
            Assert.Equal("Tests it all", linkedIn.SearchForJobs(companyName: "Northwind").Jobs.Single().Description);
            // With count 1 and start 1 the page holds a single job, while Total reports all 3
            // matches.
            JobSearchResult page = linkedIn.SearchForJobs(count: 1, start: 1);
            Assert.Equal(new[] { "Web Developer" }, page.Jobs.Select(j => j.Position.Title));
            Assert.Equal(3u, page.Total);
        }

        [Fact]
        public void ManageGroupMemberships()
        {
            var linkedIn = SignedIn("li-memberships");
            GroupMembership developers = linkedIn.MembershipOfGroups().Single();
            Assert.Equal(new[] { "Cloud Developers", "member" }, new[] { developers.Group.Name, developers.MembershipState.Code });
            string id = developers.Group.Id;
            // The read-back settings show the change: the digest becomes Daily and three of the
            // flags are checked against what was sent.
            linkedIn.ChangeMyGroupSettings(id, false, EmailFrequency.Daily, false, true, true);
            GroupMembership settings = linkedIn.ShowMyGroupSettings(id);
            Assert.Equal("Daily", settings.EmailDigestFrequency.Code);
            Assert.Equal(new bool?[] { false, true, false }, new[] { settings.ShowGroupLogoInProfile, settings.AllowMessagesFromMembers, settings.EmailAnnouncementsFromManagers });

            GroupBase storage = linkedIn.GetGroupSuggestions().Single(g => g.Name == "Storage Users");
            GroupBase insiders = linkedIn.GetGroupSuggestions().Single(g => g.Name == "Insiders");
            // Requesting membership leaves the group awaiting confirmation rather than joined, as
            // the next assertion shows.
            linkedIn.RequestMembership(insiders.Id);
            Assert.Equal("Insiders", linkedIn.MembershipOfGroups(membershipState: GroupMembershipState.AwaitingConfirmation).Single().Group.Name);
            // Unlike RequestMembership, this joins the group at once and applies the given
            // settings, including an email digest of None.
            linkedIn.SetMembershipWithSettings(storage.Id, true, EmailFrequency.None, true, true, false);
            Assert.Equal("None", linkedIn.ShowMyGroupSettings(storage.Id).EmailDigestFrequency.Code);
            linkedIn.LeaveGroup(id);
            // After leaving, only the group joined through SetMembershipWithSettings is counted as
            // a Member.
            Assert.Equal(new[] { "Storage Users" }, linkedIn.MembershipOfGroups(membershipState: GroupMembershipState.Member).Select(m => m.Group.Name));
            // Rejoining the group just left brings the count of Member groups back to two.
            linkedIn.SimpleGroupMembership(id);
            Assert.Equal(2, linkedIn.MembershipOfGroups(membershipState: GroupMembershipState.Member).Count);
        }

        [Fact]
        public void ReadAndRemoveGroupSuggestions()
        {
            var linkedIn = SignedIn("li-suggestions");
            GroupBaseCollection suggestions = linkedIn.GetGroupSuggestions();
            Assert.Equal(new[] { "Storage Users", "Insiders" }, suggestions.Select(g => g.Name));
            linkedIn.RemoveGroupSuggestion(suggestions[0].Id);
            // After removing the first suggestion, ReadGroupSuggestions returns only the remaining
            // one.
            Assert.Equal(new[] { "Insiders" }, linkedIn.ReadGroupSuggestions().Select(g => g.Name));
        }

        [Fact]
        public void ReadGroupDetails()
        {
            var linkedIn = SignedIn("li-group");
            GroupBase group = linkedIn.MembershipOfGroups().Single().Group;
            // A group reached through the membership list carries the viewer's relation, with its
            // membership state, under More.
            Assert.Equal("member", group.More.GroupRelationToViewer.MembershipState.Code);
            Assert.Equal("Building on cloud APIs.", linkedIn.GetGroupProfileDetails(group.Id).ShortDescription);
        }

        [Fact]
        public void ListShowAndCreateGroupPosts()
        {
            var linkedIn = SignedIn("li-posts");
            GroupBase group = linkedIn.MembershipOfGroups().Single().Group;
            LinkedInPost first = linkedIn.CreateGroupPost(group.Id, "Hello", "First post", "Docs", "The docs", "http://docs.example");
            Assert.Equal("http://docs.example", first.Attachment.ContentUrl);
            // InsertItem only stages the post in the group's Posts collection; nothing reaches the
            // service until Post is called on the next line.
            LinkedInPost staged = group.Posts.InsertItem("Second", "Staged post", "Site", "A site", "http://site.example");
            staged.Post();
            PostCollection posts = linkedIn.GetGroupPosts(group.Id);
            // Posts are listed newest first, so the staged post, sent last, comes before the one
            // created directly.
            Assert.Equal(new[] { "Second", "Hello" }, posts.Select(p => p.Title));
            Assert.Equal("http://site.example", posts[0].Attachment.ContentUrl);
            Assert.Equal("First post", linkedIn.GetGroupPost(first.Id).Summary);

            // Delete marks the staged post, and the following Post sends the removal and drops it
            // from group.Posts as well.
            staged.Delete();
            staged.Post();
            Assert.DoesNotContain(staged, group.Posts);
            Assert.Equal(new[] { "Hello" }, linkedIn.GetGroupPosts(group.Id).Select(p => p.Title));
        }

        [Fact]
        public void ShowPostsByRole()
        {
            var linkedIn = SignedIn("li-roles");
            string groupId = linkedIn.MembershipOfGroups().Single().Group.Id;
            string discussed = linkedIn.CreateGroupPost(groupId, "Discussed", "Commented on").Id;
            string followed = linkedIn.CreateGroupPost(groupId, "Followed", "Followed one").Id;
            linkedIn.AddComment(discussed, "Mine");
            linkedIn.FollowAPost(followed);
            // Posts the user started are listed newest first. The next two queries split them:
            // only the commented post counts as participated in, and only the followed post counts
            // as followed.
            Assert.Equal(new[] { "Followed", "Discussed" }, linkedIn.ShowPostsAUserStartedForAGroup(groupId).Select(p => p.Title));
            Assert.Equal(new[] { "Discussed" }, linkedIn.ShowPostAUserParticipatedIn(groupId).Select(p => p.Title));
            Assert.Equal(new[] { "Followed" }, linkedIn.ShowPostAUserFollowing(groupId).Select(p => p.Title));
        }

        [Fact]
        public void LikeFollowAndFlagAPost()
        {
            var linkedIn = SignedIn("li-react");
            string groupId = linkedIn.MembershipOfGroups().Single().Group.Id;
            string id = linkedIn.CreateGroupPost(groupId, "React", "To this").Id;
            linkedIn.LikeAPost(id);
            linkedIn.FollowAPost(id);
            LinkedInPost post = linkedIn.GetGroupPost(id);
            // Liking and following are reflected both in RelationToViewer and in Likes, which
            // holds the member's own Id.
            Assert.Equal(new bool?[] { true, true }, new[] { post.RelationToViewer.IsLiked, post.RelationToViewer.IsFollowing });
            Assert.Equal(linkedIn.UserProfile.Id, post.Likes.Single().Id);
            linkedIn.UnLikeAPost(id);
            linkedIn.UnFollowAPost(id);
            post = linkedIn.GetGroupPost(id);
            Assert.Equal(new bool?[] { false, false }, new[] { post.RelationToViewer.IsLiked, post.RelationToViewer.IsFollowing });
            Assert.Empty(post.Likes);
            // Flagging as a job sets the post's category to "job", and the post is then left out
            // of GetGroupPosts although it can still be read by Id.
            linkedIn.FlagAPost(id, PostFlagType.Job);
            Assert.Equal("job", linkedIn.GetGroupPost(id).Category.Single().Code);
            Assert.Empty(linkedIn.GetGroupPosts(groupId));
        }

        [Fact]
        public void ReadAddAndDeleteComments()
        {
            var linkedIn = SignedIn("li-comments");
            string groupId = linkedIn.MembershipOfGroups().Single().Group.Id;
            string id = linkedIn.CreateGroupPost(groupId, "Discuss", "Comments here").Id;
            linkedIn.AddComment(id, "Direct");
            Comment direct = linkedIn.ReadComments(id).Single();
            Assert.Equal("Direct", linkedIn.ReadComment(direct.Id).Text);

            CommentCollection comments = linkedIn.GetGroupPost(id).Comments;
            // Stages a comment in the post's Comments collection and sends it with Post; it is
            // listed after the comment added directly.
            comments.InsertItem("Staged").Post();
            Assert.Equal(new[] { "Direct", "Staged" }, linkedIn.ReadComments(id).Select(c => c.Text));
            linkedIn.DeleteComment(direct.Id);
            // Comments are fetched again after DeleteComment so the collection no longer holds the
            // deleted comment and Single finds the staged one.
            comments = linkedIn.GetGroupPost(id).Comments;
            Comment staged = comments.Single();
            // Delete only marks the comment; Post sends the removal and empties the local
            // collection, and the service then returns no comments.
            staged.Delete();
            staged.Post();
            Assert.Empty(comments);
            Assert.Empty(linkedIn.ReadComments(id));
        }

        [Fact]
        public void PriorStopsAtTheFirstResult()
        {
            var linkedIn = SignedIn("li-prior");
            linkedIn.DefaultPageCount = 2;
            // From start 1 there is no full page of two before the current one.
            PeopleSearchResult people = linkedIn.SearchForPeople("University", start: 1, count: 2);
            // Prior returns false and clamps ResultStart to 0, reloading the first page instead of
            // staying on the second item.
            Assert.False(people.Prior());
            Assert.Equal(0u, people.ResultStart);
            Assert.Equal(new[] { "li-prior", "Ada" }, Names(people.People));
        }

        [Fact]
        public void ServiceErrorsRaiseOAuthException()
        {
            var refused = new LinkedIn();
            // Writing the token straight into Values bypasses SetTokens; Open then fails with an
            // OAuthException whose Status holds the HTTP code as text.
            refused.Authenticator.Values["access_token"] = "not-issued";
            Assert.Equal("401", Assert.Throws<OAuthException>(() => refused.Open()).Status);

            var linkedIn = SignedIn("li-errors");
            // An unknown post Id fails with 404.
            Assert.Equal("404", Assert.Throws<OAuthException>(() => linkedIn.GetGroupPost("missing")).Status);
            string closed = linkedIn.GetGroupSuggestions().Single(g => g.Name == "Insiders").Id;
            // Posting to a group the member only has as a suggestion, not a membership, fails with
            // 403.
            Assert.Equal("403", Assert.Throws<OAuthException>(() => linkedIn.CreateGroupPost(closed, "Hi", "Not a member")).Status);
        }
    }
}
