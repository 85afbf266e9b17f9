namespace Dorlevel.Schedule
{
    public enum TFuzzyFunctionType { fftLessThan, fftGreaterThan }

    public enum TFuzzyValueFor
    {
        fvfLessThanProdResource,
        fvfGreaterThanMachine,
        fvfLessThanSetupTime,
        fvfLessThanTardiness,
        fvfGreaterThanTardiness,
        fvfLessThanForRemainingHours,
        fvfLessThanForAvailableTime
    }

    public enum TPreReqType { prtJob, prtOperation }

    public enum TCandidateType { ctJob, ctInventoryOnHand, ctDocument }

    /// <summary>
    /// NONE comes last: an option combo's first entry is its default, and only the first
    /// criterion has a real one (alEDD).
    /// </summary>
    public enum TAlgorithmSortType { alEDD, alLDD, alMINSETUP, alMAXSETUP, alSPT, alLPT, alPRODORPRIASC, alPRODORPRIDESC, alREMOPASC, alREMOPDESC, NONE }

    public enum ELotValuePolicy { lvDisable, lvEnable, lvAuto }

    /// <summary>
    /// The names are the option values ("H" = resources not considered, "E" = operation-resource pairs).
    /// </summary>
    public enum EProdResourcePolicy { H, E, prpMachineProdResourcePairs, prpMergedPairs }

    public enum EJobSplittingPolicy { jsDisable, jsSplittingAuto, jsSplittingToAllAlternative }
}
