using Miraren.SkyStore;
using Xunit;

namespace LogicProject.Tests
{
    public class SharedMiscTests
    {
        static SkySpecialOfferSetBase Set(string id, params string[] offerIds)
        {
            return new SkySpecialOfferSetBase { id = id, offers = System.Array.ConvertAll(offerIds, o => new SkySpecialOffer { id = o }) };
        }

        [Fact]
        public void SH_47_LookUpStoreOffers()
        {
            SkySpecialOfferSetBase box = Set("boxes", "box1", "box2");
            SkyStoreData store = new SkyStoreData
            {
                permanentOffers = new[] { Set("perm", "p1") },
                gemOfferSets = new[] { Set("gems", "g1") },
                lootboxOfferSets = new[] { box }
            };

            Assert.Equal(SkySpecialOfferType.Lootbox, store.GetOfferTypeByOfferId("box2"));
            Assert.Equal(SkySpecialOfferType.Permanent, store.GetOfferTypeByOfferId("p1"));
            Assert.Equal(4, store.GetOffersByType(SkySpecialOfferType.Paygo).Count);
            Assert.Equal(SkySpecialOfferType.Unknown, store.GetOfferTypeByOfferId("nope"));
            Assert.Same(box, store.GetOfferSetByOfferId("box1"));
            Assert.Same(box, store.GetOfferSetById("boxes"));
            Assert.Equal("g1", store.GetOfferById("g1").id);
            Assert.Null(store.GetOfferById(""));
        }
    }
}
