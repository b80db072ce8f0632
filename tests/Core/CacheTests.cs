using System.Linq;
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Cache;
using Xunit;

namespace Melsalor.Tests.Core
{
    public class CacheTests
    {
        /// <summary>
        /// The stores keep their proxies, which derive from the model, and read by the model's type.
        /// </summary>
        class LoadedEvaluation : Evaluation { }

        [Fact]
        public void ProxiesAreFoundUnderTheirModelAndDisabledTypesAreNotKept()
        {
            ICacheManager cache = CacheManager.Instance();
            cache.ClearAll();
            // A saved model and the proxy loaded for the same row are one entry.
            cache.Store(new Evaluation { Id = 4 });
            cache.Store(new LoadedEvaluation { Id = 4 });
            cache.Disable<WeekTemplate>();
            cache.Store(new WeekTemplate { Id = 1 });

            Assert.IsType<LoadedEvaluation>(cache.GetAll<Evaluation>().Single());
            Assert.False(cache.Any<WeekTemplate>());
            cache.ClearAll();
        }
    }
}
