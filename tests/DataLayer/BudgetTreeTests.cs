/*
 * Builds budget trees in memory and checks that line totals roll up through the sub-chapter and
 * chapter to the budget total. It also checks that display numbers follow each level's Index, and
 * that RecalcTotals restores totals that were overwritten. NewTree gives each test a chapter with
 * index 2 holding a sub-chapter with index 1.
 */
using System.Linq;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.DataLayer
{
    public class BudgetTreeTests
    {
        private static (Budget budget, BudgetFamily chapter, BudgetFamily subChapter) NewTree()
        {
            var budget = new Budget { Name = "Budget" };
            var chapter = new BudgetFamily { Name = "Chapter" };
            var subChapter = new BudgetFamily { Name = "Sub" };
            budget.AddChild(chapter);
            budget.AddChild(subChapter, chapter);
            chapter.Index = 2;
            subChapter.Index = 1;
            return (budget, chapter, subChapter);
        }

        [Fact]
        public void TotalsFollowEditsAdditionsAndRemovals()
        {
            var (budget, chapter, subChapter) = NewTree();
            var cable = new BudgetCompArticle { Name = "Cable", Price = 5 };
            budget.AddChild(cable, subChapter);
            // A line's total is Price × (QuantityManual + QuantityAutomatic): here 5 × 2 = 10, and
            // after the edits below 6 × (2 + 1) = 18.
            cable.QuantityManual = 2;
            Assert.Equal(10M, cable.Total);
            Assert.Equal(10M, subChapter.Total);
            Assert.Equal(10M, chapter.Total);
            Assert.Equal(10M, budget.BudgetTotal);

            cable.Price = 6;
            cable.QuantityAutomatic = 1;
            Assert.Equal(18M, budget.BudgetTotal);

            var lamp = new BudgetCompArticle { Name = "Lamp", Price = 4, QuantityManual = 3 };
            budget.AddChild(lamp, subChapter);
            // The lamp adds 4 × 3 = 12, so 18 + 12 = 30.
            Assert.Equal(30M, chapter.Total);
            Assert.Equal(30M, budget.BudgetTotal);

            // Removing a line subtracts its total at every level and lists the line in Item2 of
            // GetChildsToRemove.
            budget.RemoveChild(cable);
            Assert.Equal(12M, subChapter.Total);
            Assert.Equal(12M, budget.BudgetTotal);
            Assert.Same(cable, budget.GetChildsToRemove().Item2.Single());

            // Removing the sub-chapter takes the lamp's 12 with it and leaves the chapter at 0.
            budget.RemoveChild(subChapter);
            Assert.Equal(0M, chapter.Total);
            Assert.Equal(0M, budget.BudgetTotal);

            // A line outside every chapter was never in the budget's total.
            var loose = new BudgetCompArticle { Name = "Loose", Price = 3, QuantityManual = 1 };
            budget.AddChild(loose);
            budget.RemoveChild(loose);
            Assert.Equal(0M, budget.BudgetTotal);
        }

        [Fact]
        public void NumbersFollowTheTreeAndAreRenumbered()
        {
            var (budget, chapter, subChapter) = NewTree();
            var cable = new BudgetCompArticle { Name = "Cable" };
            budget.AddChild(cable, subChapter);
            cable.Index = 3;
            Assert.Equal("2", chapter.NumberDisplay);
            Assert.Equal("2.1", subChapter.NumberDisplay);
            Assert.Equal("2.1.3", cable.NumberDisplay);

            chapter.Index = 4;
            Assert.Equal("4.1", subChapter.NumberDisplay);
            Assert.Equal("4.1.3", cable.NumberDisplay);

            // Setting NumberDisplay works backwards: its last part, 7, becomes the Index.
            subChapter.NumberDisplay = "4.7";
            Assert.Equal(7, subChapter.Index);
            Assert.Equal("4.7.3", cable.NumberDisplay);
        }

        [Fact]
        public void RecalcTotalsRebuildsEveryLevel()
        {
            var (budget, chapter, subChapter) = NewTree();
            var cable = new BudgetCompArticle { Name = "Cable", Price = 2, QuantityManual = 5 };
            budget.AddChild(cable, subChapter);
            // Total is overwritten with 0, so only RecalcTotals can bring back 2 × 5 = 10 at every
            // level.
            cable.Total = 0;
            budget.RecalcTotals();
            Assert.Equal(10M, cable.Total);
            Assert.Equal(10M, subChapter.Total);
            Assert.Equal(10M, chapter.Total);
            Assert.Equal(10M, budget.BudgetTotal);
        }
    }
}
