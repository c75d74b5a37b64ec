using System;
using Xunit;

namespace NationalInstruments.FuseControls.Tests
{
    // FuseTableRowDefinition and FuseTableCellDefinition reach WPF types (Thickness) when they
    // load, so the seal rule is checked on the base class alone.
    public class FuseTableDefinitionBaseTests
    {
        private sealed class Definition : FuseTableDefinitionBase
        {
            public void Change() => VerifyNotSealed();
        }

        [Fact]
        public void Change_ThrowsOnlyAfterSeal()
        {
            var definition = new Definition();
            definition.Change();

            definition.Seal();

            Assert.Throws<InvalidOperationException>(definition.Change);
        }
    }
}
