/*
 * Turns a list of RMS rows into a display order: it copies the rows, sorts them by quantity
 * priority and splits them into phase, line and cumulative-peak groups. The split runs lazily on
 * the first call to GetSortedRmsValues or to any count property, and at most once per instance.
 * The output starts with two spacer rows and puts NumberOfEmptyRowsBetweenGroups spacers between
 * groups. For example, 4 phase, 3 line and 2 peak rows with the default gap of 3 give 2+4+3+3+3+2
 * = 17 rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
  class RmsValuesSort
  {
    /// <summary>
    /// Private copy, so sorting never reorders the caller's BindingList.
    /// </summary>
    private List<LocalizedRmsSingleRow> rmsValues;
    private List<LocalizedRmsSingleRow> phaseValues;
    private List<LocalizedRmsSingleRow> lineValues;
    private List<LocalizedRmsSingleRow> peakValues;

    /// <summary>
    /// Read each time the output list is built, so changing it after sorting still affects the next
    /// GetSortedRmsValues call.
    /// </summary>
    private int numberOfEmptyRowsBetweenGroups = 3;


    public RmsValuesSort(BindingList<LocalizedRmsSingleRow> rmsValues)
    {
      this.rmsValues = new List<LocalizedRmsSingleRow>(rmsValues.Count);
      foreach (LocalizedRmsSingleRow row in rmsValues)
      {
        this.rmsValues.Add(row);
      }
    }

    /// <summary>
    /// The list can't be sorted if it was already sorted.
    /// </summary>
    private bool SortingDone
    {
      get
      {
        // phaseValues is assigned only in SortRmsValues, so a non-null value means the split has
        // been done.
        return phaseValues != null;
      }
    }

    public BindingList<LocalizedRmsSingleRow> GetSortedRmsValues()
    {
      if (!SortingDone)
      {
        SortRmsValues();
      }

      // A new list on each call. Real rows are the same objects every time, while spacer rows are
      // created anew.
      BindingList<LocalizedRmsSingleRow> sortedValues = new BindingList<LocalizedRmsSingleRow>();

      // add two empty rows at the beginning
      for (int emptyCounter = 0; emptyCounter < 2; emptyCounter++)
      {
        // Rows built with null serve as the spacers.
        sortedValues.Add(new LocalizedRmsSingleRow(null));
      }

      // phase values first
      foreach (LocalizedRmsSingleRow value in phaseValues)
      {
        sortedValues.Add(value);
      }
      // then line values
      // and prepare for that by inserting empty values
      for (int emptyCounter = 0; emptyCounter < numberOfEmptyRowsBetweenGroups; emptyCounter++)
      {
        sortedValues.Add(new LocalizedRmsSingleRow(null));
      }
      foreach (LocalizedRmsSingleRow value in lineValues)
      {
        sortedValues.Add(value);
      }
      // then peaks
      // and again insert empty values between groups
      for (int emptyCounter = 0; emptyCounter < numberOfEmptyRowsBetweenGroups; emptyCounter++)
      {
        sortedValues.Add(new LocalizedRmsSingleRow(null));
      }
      foreach (LocalizedRmsSingleRow value in peakValues)
      {
        sortedValues.Add(value);
      }

      return sortedValues;
    }

    public int NumberOfPhaseValues
    {
      get
      {
        // check the sorting again, maybe GetSortedRmsValues
        // wasn't called before 
        if (!SortingDone)
        {
          SortRmsValues();
        }
        return phaseValues.Count;
      }
    }

    public int NumberOfLineValues
    {
      get
      {
        // check the sorting again, maybe GetSortedRmsValues
        // wasn't called before 
        if (!SortingDone)
        {
          SortRmsValues();
        }
        return lineValues.Count;
      }
    }

    public int NumberOfPeakValues
    {
      get
      {
        // check the sorting again, maybe GetSortedRmsValues
        // wasn't called before 
        if (!SortingDone)
        {
          SortRmsValues();
        }
        return peakValues.Count;
      }
    }

    public int NumberOfEmptyRowsBetweenGroups
    {
      get { return numberOfEmptyRowsBetweenGroups; }
      set { numberOfEmptyRowsBetweenGroups = value; }
    }

    private void SortRmsValues()
    {
      // List.Sort is unstable, so rows with equal priority can end up in any order.
      rmsValues.Sort(new CompareByRmsPriority());

      phaseValues = new List<LocalizedRmsSingleRow>();
      lineValues = new List<LocalizedRmsSingleRow>();
      peakValues = new List<LocalizedRmsSingleRow>();

      foreach (LocalizedRmsSingleRow value in rmsValues)
      {
        // The line check comes first, so a quantity that is both line-type and a cumulative peak
        // goes to the line group. Each group keeps the sorted priority order.
        QuantityInfo info = value.GetQuantityInfo();
        if (info.IsPhaseTypeLine)
          lineValues.Add(value);
        else if(info.IsCumulativePeakQuantity)
          peakValues.Add(value);
        else
          phaseValues.Add(value);
      }
    }

    private class CompareByRmsPriority : IComparer<LocalizedRmsSingleRow>
    {
      public int Compare(LocalizedRmsSingleRow x, LocalizedRmsSingleRow y)
      {
        // A null on either side counts as equal.
        if (x == null || y == null)
          return 0;
        QuantityInfo qinfo1 = x.GetQuantityInfo();
        QuantityInfo qinfo2 = y.GetQuantityInfo();

        int q1Priority = PQDataManager.GetPriority(qinfo1);
        int q2Priority = PQDataManager.GetPriority(qinfo2);

        // Ascending priority: priorities 2 and 5 give -3, so the row with priority 2 comes first.
        return q1Priority - q2Priority;
      }
    }
  }
}
