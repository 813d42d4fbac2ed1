// Sharing a deal with contacts, the deal's map, my badges and the badge history.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using CyveTix.ViewModels;
using StandIn;
using StandIn.Droid;
using Xunit;
using static Galravex.Tests.HomeTests;

namespace Galravex.Tests
{
    /// <summary>
    /// Covers sharing a deal with phone-book contacts to earn a badge, the deal's map, and the
    /// badge and history tabs on home. AtPhoneBook writes contacts.json into the device home
    /// between building AppRun with start: false and calling Start, so the run starts with that
    /// phone book. Screen checks read run.Screen, a text dump of the visible views, and Texts (from
    /// HomeTests) collects the texts of the views with a given id. Server effects are checked on
    /// run.State notes, badges and members, and badges are seeded with Award before sign-in.
    /// </summary>
    public class ShareAndBadgeTests
    {
        /// <summary>
        /// First and last names are the two parts of name split at a space, so name needs two
        /// words; the display name doubles as Id, and each entry is in exactly one group.
        /// </summary>
        static PhoneBookEntry Entry(string name, string group, params string[] phones) => new PhoneBookEntry
        {
            Id = name,
            FirstName = name.Split(' ')[0], LastName = name.Split(' ')[1], DisplayName = name, Phones = phones.ToList(), Groups = new List<string> { group }
        };

        // Signed in as sam, with this phone book, in the phone book for the nearest deal ("Free Coffee
        // with any Pastry", shared with 2 contacts for a badge).
        static AppRun AtPhoneBook()
        {
            var run = new AppRun(start: false);
            // One contact has no number; it is missing from the list asserted later, so only
            // contacts with a number are shown.
            var book = new[] { Entry("Alice Brown", "Friends", "+1 555-0101"), Entry("Bob Carter", "Friends", "+1 555-0102"), Entry("Zed Quiet", "Family"), Entry("Chloe Diaz", "Family", "+1 555-0103") };
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("DEVICE_HOME"), "contacts.json"), JsonSerializer.Serialize(book, new JsonSerializerOptions { IncludeFields = true }));
            run.Start();
            run.SignIn("sam@example.edu");
            // btnShare at index 0 shares the nearest deal, the first in the list.
            run.Tap("btnShare", 0);
            run.Showing<PhoneBookViewModel>();
            return run;
        }

        [Fact]
        public void ShareWithContactsSendsSmsThenEarnsBadge()
        {
            using (var run = AtPhoneBook())
            {
                Assert.Equal(new[] { "Alice Brown", "Bob Carter", "Chloe Diaz" }, Texts(run.Screen, "txtContactName"));
                // The deal starts out needing 2 contacts for the badge.
                Assert.Equal("2", Texts(run.Screen, "txtContactsNeeded")[0]);
                Phone.Type("edtxt_search", "bob");
                // Until waits for the filtered list to settle after typing; the name search
                // matches case-insensitively ("bob" finds "Bob Carter").
                AppRun.Until(() => Texts(run.Screen, "txtContactName").SequenceEqual(new[] { "Bob Carter" }), "search by name");
                Phone.Type("edtxt_search", "0103");
                // A fragment of the number ("0103") also matches, and clearing the text restores
                // all three contacts.
                AppRun.Until(() => Texts(run.Screen, "txtContactName").SequenceEqual(new[] { "Chloe Diaz" }), "search by number");
                Phone.Type("edtxt_search", "");
                AppRun.Until(() => Texts(run.Screen, "txtContactName").Count == 3, "search cleared");

                // The same row tapped twice is selected and then deselected: needed goes 2 → 1 →
                // 2, and no row stays marked.
                run.Tap("recyclerViewForContact", 2);
                Assert.Equal("1", Texts(run.Screen, "txtContactsNeeded")[0]);
                run.Tap("recyclerViewForContact", 2);
                Assert.Equal("2", Texts(run.Screen, "txtContactsNeeded")[0]);
                Assert.DoesNotContain("#txtContactSelected", run.Screen);

                run.Tap("rdGroups");
                // The group tab lists the groups sorted, Family before Friends; selecting Friends
                // at index 1 selects its two members with numbers.
                Assert.Equal(new[] { "Family", "Friends" }, Texts(run.Screen, "txtContactName"));
                run.Tap("recyclerViewForGroup", 1);
                run.Tap("rdContacts");
                Assert.Equal(2, Texts(run.Screen, "txtContactSelected").Count);

                run.Tap("btnDone");
                var sms = run.Screen;
                // The numbers lose their plus sign, spaces and dash ("+1 555-0101" becomes
                // 15550101) and are joined with commas; the deal image is attached as a content
                // URI.
                Assert.Contains("data=sms:15550101,15550102", sms);
                Assert.Contains("extra android.intent.extra.STREAM=content://", sms);
                Assert.Contains("extra sms_body=\"Check Out \"Free Coffee with any Pastry\" in \"North State - Main Campus\"!", sms);

                // Returning from the messaging app lets the app report the share; the server then
                // records one shareforbadge note with the same numbers.
                Phone.Back();
                AppRun.Until(() => run.Screen.Contains("#txtBadgeWonDeal \"Free Coffee with any Pastry\""), "the badge-won popup");
                var share = Assert.Single(run.State.Notes, n => n.Kind == "shareforbadge");
                Assert.Equal("15550101,15550102", share.Fields["selected_contacts"]);
                // The deal's share URL is also recorded for a selected contact who is a member.
                Assert.Contains("https://www.shopapp.example/north-state/deal/2", run.State.ByEmail("bob@example.edu").ShareUrls);
                // Exactly one unredeemed badge for deal 2 is created, and the My Badges tab count
                // becomes 1.
                Assert.Single(run.State.AllBadges, b => b.DealId == 2 && !b.Redeemed);
                Assert.Contains("\"My Badges\"  #txtCount \"1\"", run.Screen);
            }
        }

        [Fact]
        public void PhoneBookRefusesBadNumbersAndDoneWithNobody()
        {
            using (var run = AtPhoneBook())
            {
                run.Run("Done");
                // Done with nobody selected raises an Error alert and sends nothing.
                Assert.Contains("[alert] Error", run.Dialog().ToString());
                run.Answer("ok");
                run.Tap("btnAddNew");
                run.Answer("");
                // An empty entry in the add-number dialog is refused with the valid-number
                // message.
                Assert.Contains("Please enter valid Mobile Number", run.Dialog().ToString());
                run.Answer("ok");
                run.Tap("btnAddNew");
                run.Answer("555 0177");
                // "555 0177" is accepted: shown as typed as the name, with the space removed as
                // the number, and added at index 0 already selected, so needed drops from 2 to 1.
                Assert.Contains("[0] #txtContactName \"555 0177\"  #txtContactNumber \"5550177\"  #txtContactSelected", run.Screen);
                Assert.Equal("1", Texts(run.Screen, "txtContactsNeeded")[0]);
                // No share note is recorded, because Done never completed.
                Assert.DoesNotContain(run.State.Notes, n => n.Kind == "shareforbadge");
            }
        }

        [Fact]
        public void MapShowsDealAndRouteFromDevice()
        {
            using (var run = new AppRun())
            {
                run.SignIn("sam@example.edu");
                run.Tap("btnMap", 0);
                var deal = run.State.FindDeal(2);
                // Invariant culture keeps a decimal point in the coordinates, matching the screen
                // dump on any machine culture.
                var at = deal.latitude.ToString(CultureInfo.InvariantCulture) + "," + deal.longitude.ToString(CultureInfo.InvariantCulture);
                var screen = run.Screen;
                Assert.Contains("#txtTitle \"" + deal.title + "\"", screen);
                Assert.Contains("#to \"" + deal.address + "\"", screen);
                // The distance from the device's position to the deal is shown rounded to one
                // decimal in miles.
                Assert.Contains("#dist \"0.9 mi\"", screen);
                Assert.Contains("camera " + at + " ", screen);
                Assert.Contains("marker " + at + " icon drawable/store_pin", screen);
                // The route line starts at 40,-83, the device's position, and ends at the deal
                // after any number of points; the dots are escaped for the regex.
                Assert.Matches("line of \\d+ points 40,-83 \\.\\. " + at.Replace(".", "\\."), screen);
            }
        }

        [Fact]
        public void MyBadgesRedeemAfterYesOnly()
        {
            using (var run = new AppRun())
            {
                var sam = run.State.ByEmail("sam@example.edu");
                // The first badge is kept to check its Redeemed flag after the redeem.
                var first = run.State.Award(sam, 1);
                run.State.Award(sam, 3);
                run.SignIn("sam@example.edu");
                run.Tap("tabs", 1);
                // Both seeded badges are listed with a Redeem button (the button's view id is
                // btnAddFriend in this layout), and the tab's view model reports a non-zero count.
                Assert.Equal(new[] { "Redeem", "Redeem" }, Texts(run.Screen, "btnAddFriend"));
                Assert.True(run.Showing<HomeViewModel>().TabList.OfType<MyBadgesListViewModel>().Single().IsBadgeCountGreaterThanZero);

                run.Tap("btnAddFriend", 0);
                // The first tap only asks whether the user is in the store; cancel leaves both
                // badges listed and none redeemed.
                Assert.Contains("Are you in the store", run.Dialog().Message);
                run.Answer("cancel");
                Assert.Equal(2, Texts(run.Screen, "btnAddFriend").Count);
                Assert.DoesNotContain(run.State.AllBadges, b => b.Redeemed);

                run.Tap("btnAddFriend", 0);
                run.Answer("ok");
                // After "ok" the badge leaves the list, the tab count drops to 1, and only the
                // first badge is redeemed on the server.
                AppRun.Until(() => Texts(run.Screen, "btnAddFriend").Count == 1 && run.Screen.Contains("[selected]  \"My Badges\"  #txtCount \"1\""), "the badge leaves the list");
                Assert.True(first.Redeemed);
                Assert.Single(run.State.AllBadges, b => b.Redeemed);
            }
        }

        [Fact]
        public void BadgeHistoryListsRedeemedBadges()
        {
            using (var run = new AppRun())
            {
                var sam = run.State.ByEmail("sam@example.edu");
                // Two of the three badges are redeemed, so the history tab (index 2) lists only
                // those two, and its count reads 2.
                run.State.Award(sam, 1).Redeemed = true;
                run.State.Award(sam, 2);
                run.State.Award(sam, 3).Redeemed = true;
                run.SignIn("sam@example.edu");
                run.Tap("tabs", 2);
                Assert.Equal(new[] { "Redeemed", "Redeemed" }, Texts(run.Screen, "btnAddFriend"));
                Assert.True(run.Showing<HomeViewModel>().TabList.OfType<MyBedgeHistoryListViewModel>().Single().IsBadgeCountGreaterThanZero);
                Assert.Contains("[selected]  \"History\"  #txtCount \"2\"", run.Screen);
            }
        }
    }
}
