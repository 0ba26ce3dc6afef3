/*
 * Checks whether a peripheral id may be used at a given list position, reporting a clash with
 * another peripheral unless both are flex references.
 */
using static Product_Configuration_Tool.AProject;
using System;
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    public static class ScsIdHelpers
    {
        private static bool isAddMode(int mode)
        {
            return (mode == 0);
        }

        public static bool CheckIdPeripheral(List<Peripheral> listPeriph, int index, string identifiant, string reference, 
                                                string info, int mode)
        {
            bool reponse = true;

            try
            {
                // An empty identifiant skips every check and returns true.
                if (identifiant != "")
                {
                    // Starts at 1, so the element at index 0 is never compared.
                    for (int i = 1; i < listPeriph.Count; i++)
                    {
                        if ((i != index) && (listPeriph[i].id.Equals(identifiant)))
                        {
                            // A clash counts when either reference is not flex; two flex
                            // references may share an id.
                            if (!CommonHelpers.IsAFlexReference(listPeriph[i].reference) || !CommonHelpers.IsAFlexReference(reference))
                            {
                                // Mode 0 rejects any counted clash; other modes reject it only
                                // when info differs.
                                if (isAddMode(mode))
                                {
                                    reponse = false;
                                    break;
                                }
                                else if (listPeriph[i].info != info)
                                {
                                    reponse = false;
                                    break;
                                }
                            } 
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions, such as from a null list, are logged at low priority, and the result
                // found so far is returned.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return reponse;
        }
    }
}
