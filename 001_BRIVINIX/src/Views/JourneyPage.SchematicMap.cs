/*
 * Turns a list of schematic entries into items on the journey page's schematic. It picks an icon
 * file for each entry from its Type and, for incidents, its IncidentTypeCode, then hands the
 * entry, its list position and the icon to AddSchematicItem. Toll plazas are marked as origin or
 * destination by comparing their Abbre with the values chosen in comboOrigin and comboDest. Once
 * every entry is handled, the schematic scroll view is moved to its end on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIVINIX.Models;
using SegmentedControl.FormsPlugin.Abstractions;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIVINIX.Views
{
    public partial class JourneyPage : ContentPage
    {
        /// <summary>
        /// Entries are handled in list order, and an entry whose Type matches none of the strings
        /// below gets no item; the string comparisons are case-sensitive.
        /// </summary>
        private void FormSchematicMap(List<SchematicMap> tempSchematicMaps)
        {
            // A null list adds nothing and skips the scroll, while an empty list still scrolls.
            if (tempSchematicMaps != null)
            {
                // The index passed on is the entry's place in the whole list, so skipped entries
                // leave gaps; for example, an unknown type at index 1 means the next added item
                // gets index 2.
                for (int iSchemIndex = 0; iSchemIndex < tempSchematicMaps.Count; iSchemIndex++)
                {
                    var schematicMap = tempSchematicMaps[iSchemIndex];
                    if (schematicMap.Type == "Toll")
                    {
                        // Origin is tested before destination, so a plaza that is both gets the
                        // origin icon; a cleared combo box matches no plaza.
                        if (schematicMap.Abbre == comboOrigin.SelectedValue?.ToString())
                        {
                            AddSchematicItem(schematicMap, iSchemIndex, "Origin.png");
                        }
                        else if (schematicMap.Abbre == comboDest.SelectedValue?.ToString())
                        {
                            AddSchematicItem(schematicMap, iSchemIndex, "Destination.png");
                        }
                        else
                        {
                            AddSchematicItem(schematicMap, iSchemIndex, "Toll.png");
                        }
                    }

                    // These Type checks are separate ifs, but an entry has only one Type, so at
                    // most one of them adds an item.
                    if (schematicMap.Type == "Lay-by")
                    {
                        AddSchematicItem(schematicMap, iSchemIndex, "LayBy.png");
                    }

                    if (schematicMap.Type == "R&R")
                    {
                        AddSchematicItem(schematicMap, iSchemIndex, "RNR.png");
                    }

                    if (schematicMap.Type == "OBR")
                    {
                        AddSchematicItem(schematicMap, iSchemIndex, "RNRS.png");
                    }

                    if (schematicMap.Type == "Vista")
                    {
                        AddSchematicItem(schematicMap, iSchemIndex, "Vista.png");
                    }

                    if (schematicMap.Type == "CCTV")
                    {
                        AddSchematicItem(schematicMap, iSchemIndex, "camera.png");
                    }

                    if (schematicMap.Type == "MyLocation")
                    {
                        AddSchematicItem(schematicMap, iSchemIndex, "currentlocation.png");
                    }

                    // The four code groups share no letter, so an incident adds at most one item;
                    // a code outside the letters A to N, or a null code, adds none.
                    if (schematicMap.Type == "Incident")
                    { 
                        //accident    
                        if (schematicMap.IncidentTypeCode == "A" || schematicMap.IncidentTypeCode == "C"
                            || schematicMap.IncidentTypeCode == "K" || schematicMap.IncidentTypeCode == "L"
                            || schematicMap.IncidentTypeCode == "M")
                        {
                            AddSchematicItem(schematicMap, iSchemIndex, "Accident.png");
                        }
                        //road work
                        if (schematicMap.IncidentTypeCode == "B" || schematicMap.IncidentTypeCode == "G"
                            || schematicMap.IncidentTypeCode == "H" || schematicMap.IncidentTypeCode == "J")
                        {
                            AddSchematicItem(schematicMap, iSchemIndex, "Roadwork.png");
                        }
                        //warning
                        if (schematicMap.IncidentTypeCode == "D" || schematicMap.IncidentTypeCode == "E"
                            || schematicMap.IncidentTypeCode == "F")
                        {
                            AddSchematicItem(schematicMap, iSchemIndex, "incident.png");
                        }
                        //traffic condition
                        if (schematicMap.IncidentTypeCode == "I" || schematicMap.IncidentTypeCode == "N")
                        {
                            AddSchematicItem(schematicMap, iSchemIndex, "traffic.png");
                        }
                    }


                }

                // The scroll is queued on the UI thread rather than awaited here, so this method
                // returns before it runs; it animates to the end of gridSchematic.
                Device.BeginInvokeOnMainThread(async () => {
                    await svSchematic.ScrollToAsync(gridSchematic, ScrollToPosition.End, true);
                });
            }
        }
    }
}
