/*
 * Checks the container layer: the player StackContainer, stack and cell containers made by the
 * factory, storages joined across uids, and save and load through the data service. Stacks fill
 * each cell up to a per-type limit and spill into the next cell. Cell containers act on one index
 * and refuse anything that does not fit there. The factory hands back the same storage for a uid,
 * so a joined container writes into the very cells a plain one reads. Each test opens a fresh
 * scene and resolves what it needs from its container.
 */
using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Containers.Controllers;
using Containers.Models;
using Save.Models;
using Survival.Controllers;
using Survival.Signals;
using Things.Models;
using Xunit;

namespace Survival.Tests
{
    public class ContainersTests
    {
        /// <summary>
        /// Short builders for a thing type by uid and for storage settings with a uid and a cell
        /// count.
        /// </summary>
        private static ThingType T(string uid) => new(uid);

        private static Storage.Settings S(string uid, int size) => new() { Uid = uid, Size = size };

        /// <summary>
        /// Checks one cell's thing uid and quantity; an empty cell has a null thing, so pass null
        /// and 0 for it.
        /// </summary>
        private static void Has(Cell cell, string uid, int quantity)
        {
            Assert.Equal(uid, cell.Thing?.Uid.Uid);
            Assert.Equal(quantity, cell.Quantity);
        }

        [Fact]
        public void PlayerInventoryStacksCountsRemovesAndSelects()
        {
            var inv = Game.Open().Container.Resolve<StackContainer>();
            var c = inv.Storage.Cells;

            Assert.True(inv.Put(T("Rope"), 8));
            Assert.True(inv.Put(T("Pickaxe")));
            Assert.True(inv.Put(T("Rope"), 5));

            // Rope stacks to 10 per cell. The first 8 go to cell 0 and the Pickaxe takes cell 1.
            // Of the next 5, 2 top cell 0 up to 10 and 3 spill into cell 2.
            Has(c[0], "Rope", 10);
            Has(c[1], "Pickaxe", 1);
            Has(c[2], "Rope", 3);
            Assert.Equal(13, inv.Count(T("Rope")));
            Assert.Equal("Rope", inv.Head().Uid.Uid);
            // Removing 11 drains cell 0 first (10), then takes 1 from cell 2, leaving 2; Head then
            // moves to the Pickaxe, the first filled cell.
            Assert.True(inv.Remove(T("Rope"), 11));
            Has(c[0], null, 0);
            Has(c[2], "Rope", 2);
            Assert.Equal("Pickaxe", inv.Head().Uid.Uid);
            Assert.True(inv.Remove(T("Pickaxe")));
            Assert.Equal(0, inv.Count(T("Pickaxe")));
            // Select finds the cell holding that type, here cell 2.
            inv.Select(T("Rope"));
            Assert.Same(c[2], inv.Selected());
        }

        [Fact]
        public void StackContainerTellsWhatFitsAndRefusesMistakes()
        {
            var s = Game.Open().Container.Resolve<ContainersFactory>().Stack(S("Chest.Small", 2));
            // Chest.Small has 2 cells and FishFresh stacks to 5, so 10 fit and 11 do not; Pickaxe
            // stacks to 1, so 3 need more than 2 cells.
            Assert.True(s.IsEnoughSpace(T("FishFresh"), 10));
            Assert.False(s.IsEnoughSpace(T("FishFresh"), 11));
            Assert.False(s.IsEnoughSpace(T("Pickaxe"), 3));
            Assert.True(s.Put(T("FishFresh"), 4));
            // With 4 in cell 0, the room left is 1 there plus 5 in cell 1, so 6 fit and 7 do not.
            Assert.True(s.IsEnoughSpace(T("FishFresh"), 6));
            Assert.False(s.IsEnoughSpace(T("FishFresh"), 7));

            // Item.None and zero quantities are refused by every call, counting None gives 0, and
            // removing more than is held fails without taking any.
            Assert.False(s.Put(Item.None));
            Assert.False(s.Put(T("Wood"), 0));
            Assert.False(s.IsEnoughSpace(Item.None));
            Assert.False(s.IsEnoughSpace(T("Wood"), 0));
            Assert.Equal(0, s.Count(Item.None));
            Assert.False(s.Remove(Item.None));
            Assert.False(s.Remove(T("Stone")));
            Assert.False(s.Remove(Item.None, 1));
            Assert.False(s.Remove(T("FishFresh"), 5));
            Assert.Equal(4, s.Count(T("FishFresh")));
            // Selecting a type that is not held, or None, throws instead of selecting nothing.
            Assert.Throws<Exception>(() => s.Select(T("Stone")));
            Assert.Throws<Exception>(() => s.Select(Item.None));
            Assert.True(s.Storage.Cells[1].IsEmpty());

            // A put that does not fully fit is refused as a whole, so the count stays at 4.
            Assert.False(s.Put(T("FishFresh"), 7));
            Assert.Equal(4, s.Count(T("FishFresh")));
        }

        [Fact]
        public void ChestPutsRemovesSwapsAndSelectsAtIndex()
        {
            var cc = Game.Open().Container.Resolve<ContainersFactory>().Cell(S("Chest.1", 4));
            var c = cc.Storage.Cells;

            // Wood stacks to 20 here: 15 plus 5 fill cell 0 and removing 8 leaves 12, then Swap
            // moves the Pickaxe from cell 2 into empty cell 1.
            Assert.True(cc.Put(0, T("Wood"), 15));
            Assert.True(cc.Put(0, T("Wood"), 5));
            Assert.True(cc.Put(2, T("Pickaxe")));
            Assert.Equal(1, cc.FindFirstEmpty());
            Assert.True(cc.Remove(0, T("Wood"), 8));
            Assert.True(cc.Swap(1, c[2]));

            Has(c[0], "Wood", 12);
            Has(c[1], "Pickaxe", 1);
            Has(c[2], null, 0);
            cc.Select(1);
            Assert.Same(c[1], cc.Selected());
            // Deselect with the selected index clears the selection.
            cc.Deselect(1);
            Assert.Null(cc.Selected());
        }

        [Fact]
        public void ChestRefusesWhatDoesNotFitTheCellAndBadMoves()
        {
            var cc = Game.Open().Container.Resolve<ContainersFactory>().Cell(S("Chest.1", 4));
            var c = cc.Storage.Cells;
            Assert.True(cc.Put(0, T("Wood"), 20));
            Assert.True(cc.Put(1, T("Pickaxe")));

            // Cell 0 is full of Wood and cell 1 holds a Pickaxe. Each refusal covers one case: a
            // full cell, another type, a full stack of 1, a quantity over the per-cell limit,
            // None, zero, and the indexes 4 and -1 outside the four cells.
            Assert.False(cc.Put(0, T("Wood")));
            Assert.False(cc.Put(0, T("Stone")));
            Assert.False(cc.Put(1, T("Pickaxe")));
            Assert.False(cc.Put(2, T("Pickaxe"), 2));
            Assert.False(cc.Put(2, Item.None));
            Assert.False(cc.Put(2, T("Wood"), 0));
            Assert.False(cc.Put(4, T("Stone")));
            Assert.False(cc.Put(-1, T("Stone")));
            // Removing fails for a type the cell does not hold, an empty cell, a bad index, zero
            // and None; moving to a bad index or onto the same cell fails too.
            Assert.False(cc.Remove(1, T("Wood")));
            Assert.False(cc.Remove(3, T("Wood")));
            Assert.False(cc.Remove(-1, T("Wood")));
            Assert.False(cc.Remove(0, T("Wood"), 0));
            Assert.False(cc.Remove(0, Item.None));
            Assert.False(cc.Swap(-1, c[1]));
            Assert.False(cc.Swap(0, c[0]));
            Assert.False(cc.SwapOrCombine(4, c[1]));
            Assert.False(cc.SwapOrCombine(0, c[0]));
            // Selecting an out-of-range index leaves nothing selected.
            cc.Select(-1);
            Assert.Null(cc.Selected());

            // None of the refused calls above changed a cell.
            Has(c[0], "Wood", 20);
            Has(c[1], "Pickaxe", 1);
            Has(c[2], null, 0);
            cc.Select(0);
            cc.Select(1);
            // Deselect without an index clears whatever is selected.
            cc.Deselect();
            Assert.Null(cc.Selected());
            cc.Put(2, T("Stone"));
            cc.Put(3, T("Stone"));
            // With all four cells filled there is no empty cell, and FindFirstEmpty answers -1.
            Assert.Equal(-1, cc.FindFirstEmpty());
        }

        [Fact]
        public void SwapOrCombineFillsTheStackAndLeavesTheRest()
        {
            var cc = Game.Open().Container.Resolve<ContainersFactory>().Cell(S("Chest.1", 4));
            var c = cc.Storage.Cells;
            cc.Put(0, T("Wood"), 15);
            cc.Put(1, T("Wood"), 8);
            cc.Put(2, T("Wood"), 3);
            cc.Put(3, T("Stone"), 2);

            // The same type combines up to the stack limit: 15 + 8 makes 20 in cell 0 and leaves 3
            // behind.
            Assert.True(cc.SwapOrCombine(0, c[1]));
            Has(c[0], "Wood", 20);
            Has(c[1], "Wood", 3);
            // 3 + 3 fits in one stack, so the source cell empties.
            Assert.True(cc.SwapOrCombine(1, c[2]));
            Has(c[1], "Wood", 6);
            Has(c[2], null, 0);
            // Different types swap places.
            Assert.True(cc.SwapOrCombine(1, c[3]));
            Has(c[1], "Stone", 2);
            Has(c[3], "Wood", 6);
            // Cell 0 already holds a full 20, so nothing moves, yet the call still returns true.
            Assert.True(cc.SwapOrCombine(0, c[3]));
            Has(c[0], "Wood", 20);
            Has(c[3], "Wood", 6);
        }

        [Fact]
        public void JoinedStoragesSeeAllCellsAsOne()
        {
            var f = Game.Open().Container.Resolve<ContainersFactory>();
            var main = f.Container(S("Player.Main", 2));
            var belt = f.Container(S("Player.Belt", 2));
            var chest = f.Container(S("Chest.2", 3));

            var stack = f.SuperStack(S("Player.Main", 2), S("Player.Belt", 2));
            // SuperStack fills Player.Main, then Player.Belt. The 50 Wood become 20 in each main
            // cell and 10 in the first belt cell, written into the storages the factory handed out
            // above.
            Assert.True(stack.Put(T("Wood"), 50));
            Has(main.Cells[1], "Wood", 20);
            Has(belt.Cells[0], "Wood", 10);
            var cell = f.SuperCell(S("Player.Main", 2), S("Player.Belt", 2));
            // SuperCell numbers the joined cells in order, so index 3 is the second belt cell.
            Assert.True(cell.Put(3, T("Pickaxe")));
            Has(belt.Cells[1], "Pickaxe", 1);
            // MultyCell joins 2 + 2 + 3 = 7 cells, and index 6 is the last cell of Chest.2.
            var multy = f.MultyCell(S("Player.Main", 2), S("Player.Belt", 2), S("Chest.2", 3));
            Assert.Equal(7, multy.Storage.Length);
            Assert.True(multy.Put(6, T("Stone"), 4));
            Has(chest.Cells[2], "Stone", 4);
            Assert.Equal(50, stack.Count(T("Wood")));

            // Building a MultyCell from a list that includes the SuperStack's joined storage
            // throws.
            Assert.Throws<Exception>(() => f.MultyCell(new List<IStorage> { chest, stack.Storage }));
        }

        [Fact]
        public void SavedInventoryComesBackFromDiskIntoANewFactory()
        {
            var r = Game.Open().Container;
            var f = r.Resolve<ContainersFactory>();
            var inv = r.Resolve<StackContainer>();
            var data = r.Resolve<IDataService>();
            var player = r.Resolve<PlayerManager>();
            // A fresh save has no player data yet.
            Assert.Null(player.GetPlayerJson());
            inv.Put(T("Wood"), 25);
            inv.Put(T("Pickaxe"));
            // Chest.3 exists only through the factory, so the load below has to bring it back by
            // uid.
            f.Cell(S("Chest.3", 3)).Put(2, T("Rope"), 7);
            f.Entry("Quest.Done", new LongEntry { Key = "Quest.Done", Value = 7 });

            var json = new PlayerJson();
            // The JSON goes through the data service under Player.Data and is read back by
            // PlayerManager as a separate object. The load below therefore works on what was
            // stored, not on the same instance.
            f.Save(json);
            data.SetObject("Player.Data", json);
            var back = player.GetPlayerJson();
            // A second factory over the same data service starts with none of the first factory's
            // storages.
            var g = new ContainersFactory(r.Resolve<Items>(), data);
            g.Load(back);

            Assert.NotSame(json, back);
            // Every inventory cell matches the original. The 25 Wood were split into 20 and 5, so
            // cell 1 holds 5 and the Pickaxe sits in cell 2.
            var c = g.Container("Player.Inventory", 20).Cells;
            for (var i = 0; i < 20; i++)
            {
                Has(c[i], inv.Storage.Cells[i].Thing?.Uid.Uid, inv.Storage.Cells[i].Quantity);
            }
            Has(c[1], "Wood", 5);
            Has(c[2], "Pickaxe", 1);
            Has(g.Container("Chest.3", 3).Cells[0], null, 0);
            Has(g.Container("Chest.3", 3).Cells[2], "Rope", 7);
            Assert.Equal(7, g.Entry("Quest.Done", new LongEntry()).Value);
        }

        [Fact]
        public void LoadRenamesOldChestsAndSaveDropsTheOldList()
        {
            var r = Game.Open().Container;
            var f = r.Resolve<ContainersFactory>();
            var data = r.Resolve<IDataService>();
            f.Entry("E", new LongEntry { Value = 3 });
            f.Load(new PlayerJson());
            // Loading a PlayerJson with no entries keeps an entry made before the load.
            Assert.Equal(3, f.Entry("E", new LongEntry()).Value);

            // A chest saved under the ChestNormal uid comes back as Input with the same number,
            // and a cell whose thing uid is an empty string loads as empty.
            var old = new StorageJson("ChestNormal.5", 2);
            old.C[0] = new CellData { U = "Stone", Q = 4 };
            old.C[1] = new CellData { U = "" };
            f.Load(new PlayerJson { Containers = new List<StorageJson> { old } });
            Has(f.Container("Input.5", 2).Cells[0], "Stone", 4);
            Has(f.Container("Input.5", 2).Cells[1], null, 0);

            // Saving removes the ListOfAllContainers key from the data service.
            data.SetObject("ListOfAllContainers", new ContainersFactory.Uids());
            f.Save(new PlayerJson());
            Assert.False(data.Has("ListOfAllContainers"));
        }

        [Fact]
        public void AddItemSignalLandsInPlayerInventory()
        {
            var r = Game.Open().Container;
            var inv = r.Resolve<StackContainer>();
            var add = r.Resolve<AddItem>();
            var c = inv.Storage.Cells;

            // AddItem lands in the player inventory. Two lots of 3 FishFresh fill one cell to 5
            // and spill 1, Wood takes the next cell, and the None uid adds nothing.
            add.Fire("FishFresh", 3);
            add.Fire("FishFresh", 3);
            add.Fire("Wood", 2);
            add.Fire("None", 1);

            Has(c[0], "FishFresh", 5);
            Has(c[1], "FishFresh", 1);
            Has(c[2], "Wood", 2);
            Has(c[3], null, 0);
        }
    }
}
