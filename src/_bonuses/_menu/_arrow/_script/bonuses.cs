using UnityEngine;

public class bonuses{
	
	public bonuses(){ }
	
	public static float getSpiderSpeed(){
		
		float f = 0.2f;
		
		if ((saveData.data.wand.getWandType() & wandType.spider_detect) == wandType.spider_detect){
			f = 0.1f;
		}
		
		if (quality.lowQuality){
			f *= 1.25f;
		}
		
		return f;
	}
	
	public static bool looseBlocksExposed(){
		if ((saveData.data.wand.getWandType() & wandType.block_detect) == wandType.block_detect){
			return true;
		}
		return false;
	}
	
	public static float groundSawSpeed(){
		if ((saveData.data.wand.getWandType() & wandType.saw_detect) == wandType.saw_detect){
			return 0.33f;
		}
		return 1;
	}
	
	public static float spikeSpeed(){
		if ((saveData.data.wand.getWandType() & wandType.spike_detect) == wandType.spike_detect){
			return 0.33f;
		}
		return 1;
	}
	
	public static float gateSpeed(){
		return 1;
	}
	
	public static float swordSpeed(){
		return 1;
	}
	
	public static bool autoLowerGate(){
		if ((saveData.data.wand.getWandType() & wandType.gate_lower) == wandType.gate_lower){
			return true;
		}
		return false;
	}
	
	public static bool supressGate(){
		if ((saveData.data.shoes.getShoeType() & shoeType.prog_gate) == shoeType.prog_gate){
			return true;
		}
		return false;
	}
	
	public static bool supressSpike(){
		if ((saveData.data.shoes.getShoeType() & shoeType.prog_spike) == shoeType.prog_spike){
			return true;
		}
		return false;
	}
	
	public static bool autoChestOpen(){
		if ((saveData.data.wand.getWandType() & wandType.lock_open) == wandType.lock_open){
			return true;
		}
		return false;
	}
	
	public static bool websSlow(){
		if ((saveData.data.shoes.getShoeType() & shoeType.web_immune) == shoeType.web_immune){
			return false;
		}
		return true;
	}
	
	public static bool logSlow(){
		if ((saveData.data.shoes.getShoeType() & shoeType.log_immune) == shoeType.log_immune){
			return true;
		}
		return false;
	}
	
	public static bool walkOnLava(){
		if ((saveData.data.shoes.getShoeType() & shoeType.lava_immune) == shoeType.lava_immune){
			return true;
		}
		return false;
	}
	
	public static bool walkOnWater(){
		if ((saveData.data.shoes.getShoeType() & shoeType.water_immune) == shoeType.water_immune){
			return true;
		}
		return false;
	}
	
	public static bool walkSlower(){
		if ((saveData.data.shoes.getShoeType() & shoeType.walkslower) == shoeType.walkslower){
			return true;
		}
		return false;
	}
	
	public static bool oneBlockWalk(){
		if ((saveData.data.shoes.getShoeType() & shoeType.oneblock_immune) == shoeType.oneblock_immune){
			return true;
		}
		return false;
	}
	
	public static float crackedBlockWiggleTime(){
		if ((saveData.data.shoes.getShoeType() & shoeType.crack_break) == shoeType.crack_break){
			return 5.0f;
		}
		return 1.0f;
	}
	
	public static bool canJump(){
		if ((saveData.data.shoes.getShoeType() & shoeType.jump_boots) == shoeType.jump_boots){
			return true;
		}
		return false;
	}
	
	public static bool bladeProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.blade_protection) == armorType.blade_protection){
			return true;
		}
		return false;
	}
	
	public static bool axeProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.axe_protection) == armorType.axe_protection){
			return true;
		}		
		return false;
	}
	
	public static bool sawProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.saw_protection) == armorType.saw_protection){
			return true;
		}
		return false;
	}
	
	public static bool fireProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.fire_protection) == armorType.fire_protection){
			return true;
		}
		return false;
	}
	
	public static bool slowTouchingBlock(){
		if ((saveData.data.armor.getArmorType() & armorType.blocks_slow) == armorType.blocks_slow){
			return true;
		}
		return false;
	}
	
	public static bool restoreBlocks(){
		if ((saveData.data.wand.getWandType() & wandType.block_restore) == wandType.block_restore){
			return true;
		}
		return false;
	}
	
	public static bool autoRevive(){
		if ((saveData.data.wand.getWandType() & wandType.auto_revive) == wandType.auto_revive){
			return true;
		}
		return false;
	}
	
	public static float arrowSpeed(){
		if ((saveData.data.wand.getWandType() & wandType.arrow_slow) == wandType.arrow_slow){
			return 0.5f;
		}
		return 1;
	}
	
	public static bool slowAllBlocks(){
		if ((saveData.data.wand.getWandType() & wandType.block_slow) == wandType.block_slow){
			return true;
		}
		return false;
	}
	
	public static bool arrowProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.arrow_protection) == armorType.arrow_protection){
			return true;
		}
		return false;
	}
	
	public static bool spiderProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.spider_protection) == armorType.spider_protection){
			return true;
		}
		return false;
	}
	
	public static bool laserProtection(){
		if ((saveData.data.armor.getArmorType() & armorType.blocks_protection) == armorType.blocks_protection){
			return true;
		}
		return false;
	}
	
	public static void playerProtected(){
		if (player.lastHurtTime < 0){
			hearts.hurt(0.5f, false);
			player.lastHurtTime = Time.time;
		}
	}
}
