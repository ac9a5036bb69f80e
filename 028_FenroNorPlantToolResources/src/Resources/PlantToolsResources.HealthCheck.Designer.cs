namespace FenroNor.PlantToolResources.Resources {
    using System;
    
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die schon im Projekt {0} vorhanden ist ähnelt.
        /// </summary>
        public static string HealthCheck_UnresolvedTagParts_Bundle {
            get {
                return ResourceManager.GetString("HealthCheck_UnresolvedTagParts_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die nicht einflösbare Tag-Bestandteil-Zeilen ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_UnresolvedTags {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_UnresolvedTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte PlantItem.SignalSource ähnelt .
        /// </summary>
        public static string HealthCheck_DuplicateTags_Name {
            get {
                return ResourceManager.GetString("HealthCheck_DuplicateTags_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PlantItem.SignalSource eindeutig referenzieren ähnelt.
        /// </summary>
        public static string HealthCheck_DuplicateTags_Description {
            get {
                return ResourceManager.GetString("HealthCheck_DuplicateTags_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein Tag ist in mehreren Zeilen vorhanden ähnelt.
        /// </summary>
        public static string HealthCheck_DuplicateTags_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_DuplicateTags_Finding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein Bauteil ist mehrdeutig, wenn sein Signalpfad auf mehr als eine Zeile zeigt ähnelt.
        /// </summary>
        public static string HealthCheck_DuplicateTags_Rationale {
            get {
                return ResourceManager.GetString("HealthCheck_DuplicateTags_Rationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PlantItem.SignalSource in der PID-Datei zum Zielobjekt auflösen ähnelt.
        /// </summary>
        public static string HealthCheck_DuplicateTags_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_DuplicateTags_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eindeutige SignalSource-Tags ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_DuplicateTags {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_DuplicateTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die P&amp;ID-Tag-Datensatz ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_Name {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die P&amp;ID-Nummer einer Zeile ist keine absichtlich konstruierte P&amp;ID-Tag-Nummer ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_Description {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die P&amp;ID-Tag [PumpTag2_12_109] ist doppelt ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_Finding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jede Zeile hat eine eindeutige P&amp;ID-Tag-Zuordnung ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_Rationale {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_Rationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die doppelte P&amp;ID-Tag-Nummer ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die erwägt das Tag für &quot;{0}&quot; ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_Bundle {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die P&amp;ID-Tag [PumpTag2_12_109] fehlt ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_UnresolvedFinding {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_UnresolvedFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die P&amp;ID-Tag-Nummer wird auf eine fehlende Zeile abgebildet ähnelt.
        /// </summary>
        public static string HealthCheck_TagRegistry_UnresolvedRationale {
            get {
                return ResourceManager.GetString("HealthCheck_TagRegistry_UnresolvedRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die P&amp;ID-Tag-Konflikte ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_TagRegistry {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_TagRegistry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} Konflikt(e)ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_TagRegistry_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_TagRegistry_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von-/Nach-Linien ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_Name {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die um fehlende/hängende out- und inlet-Verbindungen zu markieren  ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_Description {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das PID-Element hat kein Von ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_MissingFinding {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_MissingFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der PID-Element Von verweist auf Element {0} nicht mehr ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_DanglingFinding {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_DanglingFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die eine Von-/Nach-Verbindung ist für die tatsächliche Prozess-Topologie erforderlich ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_MissingRationale {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_MissingRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein PID-Element, das auf ein nicht vorhandenes Element verweist, kann nicht zum Prozess-Diagramm zusammengefügt werden ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_DanglingRationale {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_DanglingRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die PID-Datei wiederherstellen oder die From-Referenz entfernen ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die erwägt das Tag für {0} ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_MissingBundle {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_MissingBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die erwägt dies von/hat auf {0} ähnelt.
        /// </summary>
        public static string HealthCheck_FromTo_DanglingBundle {
            get {
                return ResourceManager.GetString("HealthCheck_FromTo_DanglingBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von/Nach-Verbindungen ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_FromTo {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_FromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} baumelnde Von/Nach-Referenz(en)ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_FromTo_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_FromTo_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Blöcke, Titelblöcke und Marker-Anmerkungen ähnelt.
        /// </summary>
        public static string HealthCheck_Annotation_Name {
            get {
                return ResourceManager.GetString("HealthCheck_Annotation_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zählen Sie die Nicht-Element-Anmerkung Einheiten aus der P&amp;ID-Quelle ähnelt.
        /// </summary>
        public static string HealthCheck_Annotation_Description {
            get {
                return ResourceManager.GetString("HealthCheck_Annotation_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID-Blöcke / Titelblöcke / Markierungen gefunden ähnelt.
        /// </summary>
        public static string HealthCheck_Annotation_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_Annotation_Finding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Tools rendern jeden P&amp;ID-Titelblock, markieren und blockieren Anmerkungen als zusätzlichen Objektspaten ähnelt.
        /// </summary>
        public static string HealthCheck_Annotation_Rationale {
            get {
                return ResourceManager.GetString("HealthCheck_Annotation_Rationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Aktion: von P&amp;IDextended erkannt ähnelt.
        /// </summary>
        public static string HealthCheck_Annotation_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_Annotation_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0}-Blöcke, {1}-Titelblöcke und {2}-Markierungen ähnelt.
        /// </summary>
        public static string HealthCheck_Annotation_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Annotation_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht-Element-Anmerkungen ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_Annotation {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_Annotation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pflichtfelder von PLANTITEMS ähnelt.
        /// </summary>
        public static string HealthCheck_MandatoryProperties_Name {
            get {
                return ResourceManager.GetString("HealthCheck_MandatoryProperties_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ensure POS_ON_DRAWING und NEUTRALFILENAME sind immer ausgefüllt ähnelt.
        /// </summary>
        public static string HealthCheck_MandatoryProperties_Description {
            get {
                return ResourceManager.GetString("HealthCheck_MandatoryProperties_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Immer erforderliche Felder fehlen ähnelt.
        /// </summary>
        public static string HealthCheck_MandatoryProperties_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_MandatoryProperties_Finding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das in Kopien aufgelistete Projekt wird von dieser BRAUCHEN-Funktion verwendet ähnelt.
        /// </summary>
        public static string HealthCheck_MandatoryProperties_Rationale {
            get {
                return ResourceManager.GetString("HealthCheck_MandatoryProperties_Rationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Füllen Sie die fehlenden NEEDS-Felder in den aufgelisteten PLANTITEMS-Kopien ähnelt.
        /// </summary>
        public static string HealthCheck_MandatoryProperties_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_MandatoryProperties_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prüfung von POS_ON_DRAWING und NEUTRALFILENAME ähnelt.
        /// </summary>
        public static string HealthCheck_MandatoryProperties_Bundle {
            get {
                return ResourceManager.GetString("HealthCheck_MandatoryProperties_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elemente 3D-Abdeckung verfolgen ähnelt.
        /// </summary>
        public static string HealthCheck_PidTo3DCoverage_Name {
            get {
                return ResourceManager.GetString("HealthCheck_PidTo3DCoverage_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vergleich PID-Quelltag mit jedem 3D-Objekt. Zeile hat die Werte &apos;&apos;, &apos;Nicht konfiguriert&apos;, &apos;Keine&apos; und &apos;PID_3D_NO_TAG&apos; behandelt ähnelt.
        /// </summary>
        public static string HealthCheck_PidTo3DCoverage_Description {
            get {
                return ResourceManager.GetString("HealthCheck_PidTo3DCoverage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elemente in der P&amp;ID, die keine 3D-Formen haben ähnelt.
        /// </summary>
        public static string HealthCheck_PidTo3DCoverage_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_PidTo3DCoverage_Finding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur-2D-Elemente benötigen keine 3D-Form. haben Sie nur 3D-Objekte. außerhalb eines P&amp;ID-Scan ähnelt.
        /// </summary>
        public static string HealthCheck_PidTo3DCoverage_Rationale {
            get {
                return ResourceManager.GetString("HealthCheck_PidTo3DCoverage_Rationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3D-Modell ergänzen ähnelt.
        /// </summary>
        public static string HealthCheck_PidTo3DCoverage_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_PidTo3DCoverage_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Betrachten Sie ein Element, das es verdient, 3D-Modelliert zu sein ähnelt.
        /// </summary>
        public static string HealthCheck_PidTo3DCoverage_Bundle {
            get {
                return ResourceManager.GetString("HealthCheck_PidTo3DCoverage_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID-Abdeckung ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_PidCoverage {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_PidCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elemente {0} von {1} ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_PidCoverage_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_PidCoverage_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3D-Objekte nicht verknüpft sind ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_Name {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zählt 3D-Objekte, die ein Signalquelltag tragen, das nicht als PlantItem.SignalSource existiert ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_Description {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tag für {0} in PlantItem.SignalSource nicht gefunden ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_TaggedFinding {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_TaggedFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3D-Objekt enthält keine Signalquelle ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_UntaggedFinding {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_UntaggedFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Normalerweise tritt dies auf, wenn eine PID-Zeile auf einem aktuellen Modell geändert wird, ohne dafür ein 3D-Objekt erstellt zu haben ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_TaggedRationale {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_TaggedRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tritt auf, wenn die Signalquelle auf generierten Modellen leer ist (Doppelklickmodell), da sie von Hand erstellt oder kopiert wurde. Referenzmodell, nicht verknüpft ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_UntaggedRationale {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_UntaggedRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stellen Sie entweder das PID-Tag oder die Signalquelle des 3D-Teils wieder her ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tag für {0} nicht gefunden ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_TaggedBundle {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_TaggedBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warum wird nicht gekennzeichnet ähnelt, wenn es sich um ein zu verfolgendes Produkt handelt?.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_UntaggedBundle {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_UntaggedBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Linked 3D-Objekte ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_ThreeDLinked {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_ThreeDLinked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} von {1} getaggten 3D-Teile verlinkt ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_ThreeDLinked_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_ThreeDLinked_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die kein 3D-Matching ausgeführt wird ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_NotConfigured {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_NotConfigured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Signalquell-Tag des 3D-Objekts ist nicht konfiguriert (behandelt &apos;&apos;, &apos;Nicht konfiguriert&apos;, &apos;Keine&apos;, &apos;PID_3D_NO_TAG&apos;). ähnelt.
        /// </summary>
        public static string HealthCheck_UnlinkedThreeD_NotConfiguredRationale {
            get {
                return ResourceManager.GetString("HealthCheck_UnlinkedThreeD_NotConfiguredRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht zutreffend ähnelt.
        /// </summary>
        public static string HealthCheck_NotApplicable {
            get {
                return ResourceManager.GetString("HealthCheck_NotApplicable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die nicht bestimmbar ähnelt.
        /// </summary>
        public static string HealthCheck_NotDeterminable {
            get {
                return ResourceManager.GetString("HealthCheck_NotDeterminable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Assembly-Member-Assoziationen ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_Name {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überprüft, ob AssemblyMemberDesignation mit einem P&amp;ID-Tag an dieser Revision übereinstimmt und löst die Mitgliedschaft einer Assemblierung auf ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_Description {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AssemblyMemberDesignation entspricht keinem P&amp;ID-Tag an dieser Revision ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_MismatchFinding {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_MismatchFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Assembly-Mitgliedschaft selbst stammt aus AssemblyMemberDesignation, aber schlägt fehl, wenn der Tag dieses Elements für diese Überarbeitung ausgetauscht wird/fehlt. Klicken Sie auf &quot;Neu bewerten&quot;, wenn Sie den neuen Satz von Elementen gemäß Definition AMD berücksichtigen wurden. ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_MismatchRationale {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_MismatchRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AssemblyMemberDesignation zeigt auf eine Baugruppe ohne Mitglieder ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_OrphanFinding {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_OrphanFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die PID-Referenz ist hängend. Die Mitgliedschaft der Baugruppe muss aus einem vorhandenen Element abgeleitet werden, daher ist dies eine Behebung der Daten, aber dies wird wahrscheinlich nicht als Fehler angezeigt ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_OrphanRationale {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_OrphanRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AssemblyMemberDesignation stimmt mit mehreren Überarbeitungen überein ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_MultipleFinding {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_MultipleFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AssemblyMemberDesignation muss einzelne Werte nachschlagen: PID-Tag-Kandidaten liegen außerhalb des vorgefertigten Zuordnungsbereichs ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_MultipleRationale {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_MultipleRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In der PID-Quelle löschen, die die Manifestliste nicht enthält AssemblyMemberDesignation überprüfen ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prüfung AssemblyMemberDesignation ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_Bundle {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AssemblyMemberDesignation ist leer ähnelt.
        /// </summary>
        public static string HealthCheck_AssemblyMapping_EmptyValue {
            get {
                return ResourceManager.GetString("HealthCheck_AssemblyMapping_EmptyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elementmitgliedszuordnungen ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_AssemblyMapping {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_AssemblyMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bolzenabdeckung ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_Name {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisiert gemäß eines aktuellen P&amp;ID-Tags BETRACHTUNG-Objekte, die in der erkannt werden ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_Description {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein berechneter OBB sollte verdoppelt werden, um einen Kandidaten BETRACHTEN zu generieren ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_Finding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Tags die Sie verfolgen, entwickeln sich im Laufe der Konstruktion weiter. ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_Rationale {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_Rationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diese nächsten Tags des Projekts identifizieren und prüfen ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Welches P&amp;ID-Tag ist dieses Teil wirklich? ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_Bundle {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Scan wurde noch nicht ausgeführt ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_NotRunFinding {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_NotRunFinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Um Kandidaten BOLZEN zu generieren, muss die ChangedTags-Liste mit dem Scan-Kandidatensatz für diese Überarbeitung ausgefüllt werden ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_NotRunRationale {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_NotRunRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Führen Sie das Ändern von P&amp;ID-Tag-Scan in Phiarchave PLANTPID aus, um die Kandidatenliste auszufüllen ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_NotRunFix {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_NotRunFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Prüfung besagt, dass die PLANTITEMS-Kopie veraltet ist (oder im Abschnitt überarbeitet wird),  ähnelt.
        /// </summary>
        public static string HealthCheck_BoltCoverage_NotRunDetail {
            get {
                return ResourceManager.GetString("HealthCheck_BoltCoverage_NotRunDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bolzenabdeckung ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_BoltedJoints {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_BoltedJoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elemente {0} von {1} ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_BoltedJoints_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_BoltedJoints_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %% Bolzen Schreiben ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_BoltCoverage {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_BoltCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bolzen geschrieben: {0}, nachhängend: {1} ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_BoltCoverage_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_BoltCoverage_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mitglieder der Baugruppen-Dauerwicklungsspezifikation ähnelt.
        /// </summary>
        public static string HealthCheck_MissingSpec_Name {
            get {
                return ResourceManager.GetString("HealthCheck_MissingSpec_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schreibt mindestens eine Pipe-Member-Spec-Zeile für jede Komponente, die als Pipeline-Mitglied erkannt wird ähnelt.
        /// </summary>
        public static string HealthCheck_MissingSpec_Description {
            get {
                return ResourceManager.GetString("HealthCheck_MissingSpec_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für diese Rohrleitungsbaugruppen wurden keine PipeMemberSpec-Zeilen geschrieben ähnelt.
        /// </summary>
        public static string HealthCheck_MissingSpec_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_MissingSpec_Finding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pipe Run Export lässt Member Spec bewusst leer ähnelt.
        /// </summary>
        public static string HealthCheck_MissingSpec_Rationale {
            get {
                return ResourceManager.GetString("HealthCheck_MissingSpec_Rationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mitgliedsbaugruppen generieren einen Pipe-Lauf erst aus, nachdem der Export gemäß Spezifikation eine spezifikationspezifische Mitgliederzeile geschrieben hat: prüfen Sie, ob in der PID-Lauf-Spezifikation Ankerpunkte vorhanden sind, und führen Sie den Export erneut aus ähnelt.
        /// </summary>
        public static string HealthCheck_MissingSpec_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_MissingSpec_Fix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %d gemeldete Rohrleitungsbaugruppen enthalten mindestens ein Mitglied. Beispiele: ähnelt.
        /// </summary>
        public static string HealthCheck_MissingSpec_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_MissingSpec_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PipeMemberSpec ähnelt.
        /// </summary>
        public static string HealthCheck_MissingSpec_Bundle {
            get {
                return ResourceManager.GetString("HealthCheck_MissingSpec_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Spezifikationsabdeckung von Rohrleitungsbaugruppenmitgliedern ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_SpecCoverage {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_SpecCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %d von %d Rohrbaugruppen, die als Mitglied erkannt wurden, enthalten PipeMemberSpec-Zeilen. ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_SpecCoverage_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_SpecCoverage_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SQLite-Datenbankintegrität (bis Hash-Verifizierung) ähnelt.
        /// </summary>
        public static string HealthCheck_DbIntegrity_Name {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausführlich prüfen, voll durchscannen, sqlite3_Integritätsprüfung() ähnelt.
        /// </summary>
        public static string HealthCheck_DbIntegrity_Description {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Plant-Datenbank konnte nicht gelesen werden ähnelt.
        /// </summary>
        public static string HealthCheck_DbIntegrity_Unreadable {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_Unreadable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Integritätsprüfung wurde aufgrund eines IO- oder Öffnungsfehlers nicht ausgeführt ähnelt.
        /// </summary>
        public static string HealthCheck_DbIntegrity_UnreadableRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_UnreadableRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SQLite-Datenbankbeschädigung ist erkannt worden bis Durchgesickerte Seiten verlassen werden ähnelt.
        /// </summary>
        public static string HealthCheck_DbIntegrity_Corrupt {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_Corrupt", resourceCulture);
            }
        }
        
        public static string HealthCheck_DbIntegrity_CorruptRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_CorruptRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stellen Sie die Backup-Datenbank (Server\_0.7.db) oder die PlantTool-DB-Reparatur aus ähnelt.
        /// </summary>
        public static string HealthCheck_DbIntegrity_CorruptFix {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_CorruptFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Plant-Datenbank ist ähnelt.
        /// </summary>
        public static string HealthCheck_DbIntegrity_Large {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_Large", resourceCulture);
            }
        }
        
        public static string HealthCheck_DbIntegrity_LargeRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DbIntegrity_LargeRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die P&amp;S-Bereichsänderungen ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_DbSize {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_DbSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %d MiB auf der Festplatte ähnelt – eine große Änderung muss sein ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_DbSize_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_DbSize_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbankschema / Datenschichtversion ähnelt.
        /// </summary>
        public static string HealthCheck_DbSchema_Name {
            get {
                return ResourceManager.GetString("HealthCheck_DbSchema_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prüft Migrationen in _MigrationsHistory Tabelle. Rescans beim plant öffnen nichtähnelt.
        /// </summary>
        public static string HealthCheck_DbSchema_Description {
            get {
                return ResourceManager.GetString("HealthCheck_DbSchema_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Anzahl der angewendeten Schemamigrationen ähnelt.
        /// </summary>
        public static string HealthCheck_DbSchema_Migrated {
            get {
                return ResourceManager.GetString("HealthCheck_DbSchema_Migrated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Informativ: Anwendung im Pflanzenmodus wird geöffnet ähnelt.
        /// </summary>
        public static string HealthCheck_DbSchema_MigratedRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DbSchema_MigratedRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank stammt ursprünglich von {0} ähnelt.
        /// </summary>
        public static string HealthCheck_DbSchema_Mixed {
            get {
                return ResourceManager.GetString("HealthCheck_DbSchema_Mixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einem Protokoll wurde eine Zweitanwendung zugewiesen – wird nicht bestätigt ähnelt.
        /// </summary>
        public static string HealthCheck_DbSchema_MixedRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DbSchema_MixedRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Aktion ähnelt.
        /// </summary>
        public static string HealthCheck_DbSchema_MixedFix {
            get {
                return ResourceManager.GetString("HealthCheck_DbSchema_MixedFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anwendungen {0}ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_DbSchema {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_DbSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DatenCache liegt hier nicht vorähnelt.
        /// </summary>
        public static string HealthCheck_DataCache_NoFolder {
            get {
                return ResourceManager.GetString("HealthCheck_DataCache_NoFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeilen in DataCache ähnelt.
        /// </summary>
        public static string HealthCheck_DataCache_RowCount {
            get {
                return ResourceManager.GetString("HealthCheck_DataCache_RowCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DataCache SQLite-Dateiintegrität ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_Name {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die sqlite3_Integritätsprüfung von jeder DataCache\*.db. Nie im Voraus prüfen ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_Description {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) konnten nicht geöffnet oder umbenannt werden ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_Unreadable {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_Unreadable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die aufgelisteten DataCache-Dateien konnten nicht geöffnet werden. Wahrscheinlich schwebt der Cache-Ordner in Dropbox / OneDrive / einer Cloud-Synchronisierung / einem Netzwerklaufwerk. Lokalen NTFS nicht synchronisieren ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_UnreadableRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_UnreadableRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) sind beschädigt – Im Cache wurden noch weitere Elemente angezeigt ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_Corrupt {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_Corrupt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Überarbeitungsschlüsselgenerator kann neue Überarbeitungszeilen als Sidecar-Zeilen erzeugen: neue Überarbeitungen sind per Definitionem &quot;permanent&quot;. angebracht, wenn die Eltern noch nicht vorhanden ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_CorruptRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_CorruptRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) fehlt die DataCache-Tabelle / der Schlüsselindex ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_NoTable {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_NoTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dafür gibt es keinen Grund und fängt frühzeitig die Datenbankbeschädigung auf. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_NoTableRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_NoTableRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) enthalten keine UPPERCASE-Zeilen ringsum ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_Empty {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein neuer Cache ist völlig in Ordnung, aber ein früher Limbus / Backup kann im Wiederherstellungsverfahren beschädigten Extraktionen ausgesetzt gewesen sein ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_EmptyRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_EmptyRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) fehlt ein Index für PropertyName/PropertyValue-Abfragen. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_NoIndex {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_NoIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In Revision werden Elemente vom DataCache benötigt – ohne den Index werden die Kopien stumm eingesetzt. Leer ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_NoIndexRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_NoIndexRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stellen Sie die Datenbank aus einem Backup wieder her (sichern Sie zuerst die aktuelle), wenn das Plant-File korrekt erscheint ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_NoIndexFix {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_NoIndexFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cache-Integrität im Vergleich zum geöffneten Werkverzeichnis: ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_IndexBundle {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_IndexBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von einem anderen Plant geöffnet ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_Lock {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_Lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beendet sich nicht sofort. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_LockRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_LockRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überprüfung übersprungen: Der Cache ist gesperrt. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheIntegrity_LockFix {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheIntegrity_LockFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DataCache-Dateien geprüft ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_DataCacheFiles {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_DataCacheFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DataCache-Sidecar / Staging-Hygiene (Konflikte, Duplikate, Schmutz, veröffentlichte Tagnummern, Audit) ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_Name {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein freies Array, das nicht mit dem veröffentlichten Array übereinstimmt, wird als abgelöst markiert. Wenn das Modell nicht geöffnet ist, kann nur die offensichtlichste abgelöste / doppelte Tagnummer markiert werden. Die Ausnahme ist eine veröffentlichte Änderung, die noch nicht konstruiert wurde, sodass sie nicht überschrieben werden kann. verloren gehen. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_Description {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) enthalten Sidecar-Zeilen mit widersprüchlichen Werten für dasselbe Tag/den Änderungsschlüssel ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_Conflict {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_Conflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zwei unterschiedliche Werte sprechen für zwei verschiedene vorhergesagte veröffentlichte Tags / eine Entwicklung im laufenden Prozess – der Code weiß nicht, welches der „echte“ Wert ist, und würde stumm den einen gegen den anderen ausgeben. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_ConflictRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_ConflictRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überprüfen Sie die Revision des Projekts/Elements: Eine von ihnen ist ein abgelöstes Ergebnis, das von einer doppelten Nummerierung erfasst wurde. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_ConflictFix {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_ConflictFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungen bei Modell ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_ConflictBundle {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_ConflictBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) enthalten Sidecar-Zeilen, die mit veröffentlichten Gleichungen  ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_Redundant {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_Redundant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein Rest der Tag-/Großhandelsänderung aus einem früheren Speicherdurchlauf (die übereinstimmende Veröffentlichung hält den Cache online). Sicher zu entfernen ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_RedundantRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_RedundantRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kann nach Ermessen des Kunden gelöscht werden ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_RedundantFix {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_RedundantFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Veröffentlichtes Modell enthält Änderungen, die nicht im Cache-Ordner ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_RedundantBundle {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_RedundantBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DataCache-Dateien enthalten Sidecar-Zeilen, die mit der geöffneten Überarbeitung widersprechen ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_Obsolete {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_Obsolete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Cache des Projekts kann von einem bereits vorhandenen Modell früher erstellt worden sein - oder der Cache ist falsch ausgerichtet. Wenn die Projektnummer/das Element identisch ist, gibt es eine gültige Änderung, die noch nicht konstruiert ist, oder es handelt sich tatsächlich um einen doppelten/abgelösten Datensatz. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_ObsoleteRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_ObsoleteRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prüfen Sie die Revision der Baugruppenmitglieder des Produkts. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_ObsoleteFix {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_ObsoleteFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gefundene Änderungen beziehen sich auf ein veröffentlichtes Modell (nicht bearbeitbar) ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_ObsoleteBundle {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_ObsoleteBundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} DataCache-Datei(en) enthalten Sidecar-Zeilen von Änderungen für mehrere Projekte ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_MultiUser {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_MultiUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein gemeinsam genutzter Cache kann veröffentlichte Änderungen akkumulieren, die für mehrere Arbeitsgruppen relevant sind. Alle Arbeitsmodelle ermitteln den Geltungsbereich anhand des Parametermodells im Signalpfad, sodass nicht übereinstimmende Änderungen nur wissentlich Datenbankbereinigungsbefehle umfassen. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_MultiUserRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_MultiUserRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zählt separat für jede Plant-.db-Datei ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_MultiUserFix {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_MultiUserFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fossile Sidecar-Zeilen (neueste {0} Tage inaktiv) ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_Age {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_Age", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungszeilen, die nach {0} Tagen nie berücksichtigt wurden, sind Rückstände. Diskussionsbasierte Änderungen sind wichtig und unterscheiden sich im Laufe der Zeit nicht, sodass sich das Alter allein nicht ändert. Es ist ein Bereinigungssignal: Normalerweise eine Überarbeitung, die vergessen oder zurückgegeben wurde, wenn die Maschine einschläft. ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_AgeRationale {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_AgeRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lass dir dein Modell anschauen - dann reißt es sie ab ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_AgeFix {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_AgeFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gefundene Änderungszeilen können auf {0} geprüft werden ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_AgeDetail {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_AgeDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die geändert werden ähnelt.
        /// </summary>
        public static string HealthCheck_DataCacheStaged_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_DataCacheStaged_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungen vorgesehen ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_StagedChanges {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_StagedChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} Änderung(en), {1} veröffentlicht, {2} abgelöst ähnelt.
        /// </summary>
        public static string HealthCheck_Metric_StagedChanges_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_StagedChanges_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PlantTools – Hub für Gesundheitschecks (Preview) ähnelt.
        /// </summary>
        public static string HealthCheckHub_Title {
            get {
                return ResourceManager.GetString("HealthCheckHub_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gesundheitscheck einer einzelnen Anlage. ähnelt.
        /// </summary>
        public static string HealthCheckHub_Caption {
            get {
                return ResourceManager.GetString("HealthCheckHub_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Note ähnelt.
        /// </summary>
        public static string HealthCheckHub_Grade {
            get {
                return ResourceManager.GetString("HealthCheckHub_Grade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Profil: ähnelt.
        /// </summary>
        public static string HealthCheckHub_Profile {
            get {
                return ResourceManager.GetString("HealthCheckHub_Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lauf ähnelt.
        /// </summary>
        public static string HealthCheckHub_Run {
            get {
                return ResourceManager.GetString("HealthCheckHub_Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string HealthCheckHub_Cancel {
            get {
                return ResourceManager.GetString("HealthCheckHub_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Excel ähnelt.
        /// </summary>
        public static string HealthCheckHub_Excel {
            get {
                return ResourceManager.GetString("HealthCheckHub_Excel", resourceCulture);
            }
        }
    }
}
