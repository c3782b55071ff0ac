/*
 * Lets the user pick objects in the Tekla model, filters them by type, and hands the kept list to
 * MainDialog through Control.Invoke so that the form's handler runs on its own thread. PickParts
 * keeps a fixed set of part, reinforcement, reference and other model types. PickSnakes keeps
 * beams and polybeams, and when an assembly is picked it takes the assembly's main part if that
 * part is one of these.
 */
using System;
using System.Collections.Generic;
using BelriRen;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

internal class PartPicker
{
    private readonly MainDialog dialog;

    private readonly string pickSnakesPrompt;
    private readonly string pickPartsPrompt;

    public PartPicker(MainDialog dialog)
    {
        this.dialog = dialog;
        // The prompts are copied once here, so later changes to the dialog's strings do not reach
        // an existing picker.
        this.pickSnakesPrompt = dialog.PickSnakesString;
        this.pickPartsPrompt = dialog.PickPartsString;
    }

    public void PickParts()
    {
        Picker picker = new Picker();
        try
        {
            List<ModelObject> parts = new List<ModelObject>();
            foreach (ModelObject picked in picker.PickObjects(Picker.PickObjectsEnum.PICK_N_OBJECTS, this.pickPartsPrompt))
            {
                if (picked != null)
                {
                    Type type = picked.GetType();
                    // GetType is compared for exact equality, so a subclass of a listed type is
                    // dropped; PickSnakes uses is for the main part, which does accept subclasses.
                    if ((type == typeof(Part)) || (type == typeof(Beam)) || (type == typeof(ContourPlate)) || (type == typeof(PolyBeam)) || (type == typeof(Assembly)) || (type == typeof(ReferenceModel)) || (type == typeof(ReferenceModelObject)) || (type == typeof(Reinforcement)) || (type == typeof(RebarGroup)) || (type == typeof(RebarMesh)) || (type == typeof(SingleRebar)) || (type == typeof(PourObject)) || (type == typeof(Brep)))
                    {
                        parts.Add(picked);
                    }
                }
            }
            // Nothing is sent to the dialog when no object passed the filter, and any exception
            // from picking or from the handler is caught and discarded, so the pick then ends
            // without adding anything.
            if (parts.Count > 0)
            {
                this.dialog.Invoke(this.dialog.AddPartItemDelegate, new object[] { parts });
            }
        }
        catch
        {
        }
    }

    public void PickSnakes()
    {
        Picker picker = new Picker();
        try
        {
            List<ModelObject> parts = new List<ModelObject>(1);
            foreach (ModelObject picked in picker.PickObjects(Picker.PickObjectsEnum.PICK_N_OBJECTS, this.pickSnakesPrompt))
            {
                if (picked != null)
                {
                    Type type = picked.GetType();
                    if ((type == typeof(Beam)) || (type == typeof(PolyBeam)))
                    {
                        parts.Add(picked);
                    }
                    else if (type == typeof(Assembly))
                    {
                        ModelObject mainPart = (picked as Assembly).GetMainPart();
                        if ((mainPart is Beam) || (mainPart is PolyBeam))
                        {
                            parts.Add(mainPart);
                        }
                    }
                }
            }
            if (parts.Count > 0)
            {
                this.dialog.Invoke(this.dialog.AddSnakeItemDelegate, new object[] { parts });
            }
        }
        catch
        {
        }
    }
}
