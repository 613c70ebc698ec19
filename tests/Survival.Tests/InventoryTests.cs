using Containers.Controllers;
using Containers.Models;
using Things.Models;
using Xunit;

namespace Survival.Tests
{
    public class InventoryTests
    {
        [Fact]
        public void StackContainerSpreadsOverStacksAndCellContainerRefusesBadIndex()
        {
            var factory = Game.Open().Container.Resolve<ContainersFactory>();
            var stack = factory.Stack(new Storage.Settings { Uid = "Chest.1", Size = 3 });

            Assert.True(stack.Put(new ThingType("Wood"), 25));

            Assert.Equal(20, stack.Storage.Cells[0].Quantity);
            Assert.Equal(5, stack.Storage.Cells[1].Quantity);
            Assert.True(stack.Storage.Cells[2].IsEmpty());
            var cells = factory.Cell(stack.Storage);
            Assert.False(cells.Put(3, new ThingType("Stone")));
            Assert.False(cells.Put(-1, new ThingType("Stone")));
        }
    }
}
